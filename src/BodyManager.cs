/*
 * Keeps two bounded first-in-first-out queues, one for bodies and one for pickups; adding past a
 * limit destroys the oldest object first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BodyManager : MonoBehaviour
{
    public static BodyManager Instance;
	Queue<GameObject> bodies;
	[SerializeField] int maxBodies;

    Queue<GameObject> pickups;
    [SerializeField] int maxPickups;

    void Start()
	{
		bodies = new Queue<GameObject>();
		pickups = new Queue<GameObject>();
	}

    private void Awake()
    {
        Instance = this;
    }

    public void AddBody(GameObject body)
    {
		// With maxBodies 3 and three queued, a fourth add destroys the first, so the count stays
		// at 3; the queues exist only after Start.
		if(bodies.Count >= maxBodies)
			Destroy(bodies.Dequeue());
		bodies.Enqueue(body);
	}

    public void AddPickup(GameObject pickup)
    {
        if (pickups.Count >= maxPickups)
            Destroy(pickups.Dequeue());
        pickups.Enqueue(pickup);
    }
}
