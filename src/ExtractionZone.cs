using UnityEngine;

public class ExtractionZone : MonoBehaviour
{
    [SerializeField] float extractionDistance;
    float extractionDistanceSq;
    bool extracting;

    // Start is called before the first frame update
    void Start()
    {
        // Squared once so distance checks can compare squared magnitudes without a square root.
        extractionDistanceSq = extractionDistance * extractionDistance;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
