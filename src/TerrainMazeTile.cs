/*
 * Shows one randomly picked mesh variant per tile, and can rotate it or make it blink between two
 * materials. PickRandom hides every variant, shows one and caches its renderer. ToggleFlash and
 * the Flash coroutine then swap materials on that cached renderer. Rotate turns the chosen variant
 * either at once or through a DOTween rotation over rotateTime.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using EasyButtons;
using UnityEngine;
using Random = UnityEngine.Random;

public class TerrainMazeTile : MazeTile
{
    [SerializeField] private List<GameObject> variants;
    [SerializeField] private GameObject _chosenVariant;
    public GameObject ChosenVariant => _chosenVariant;
    [SerializeField] private int _chosenIndex;
    public int ChosenIndex => _chosenIndex;
    [SerializeField] private Vector2 rotateDelayRange;

    private float currentTime, currentWaitTime;
    [SerializeField] private float rotateTime;

    [SerializeField]
    private Material normalMat, lightUpMat;

    [SerializeField] private UnityEngine.AI.NavMeshObstacle bigObstacle;

    public void ToggleFlash(bool state)
    {
        // Flash reads this after each blink to decide whether to start another cycle.
        _flashing = state;
        if (state)
        {
            _flashingCoroutine = StartCoroutine("Flash");
        }
        else
        {
            _chosenVariantRenderer.material = normalMat;
            StopCoroutine(_flashingCoroutine);
        }
    }

    private bool _flashing = false;
    private MeshRenderer _chosenVariantRenderer;

    /// <summary>
    /// One blink uses real time, so it ignores timeScale: wait 0.5 s, show lightUpMat for 0.5 s,
    /// then restore normalMat. While _flashing stays set, it starts a new copy of itself.
    /// </summary>
    IEnumerator Flash()
    {
        yield return new WaitForSecondsRealtime(0.5f);
        _chosenVariantRenderer.material = lightUpMat;
        yield return new WaitForSecondsRealtime(0.5f);
        _chosenVariantRenderer.material = normalMat;
        if (_flashing)
        {
            _flashingCoroutine = StartCoroutine("Flash");
        }
    }


    private void Awake()
    {
        if (_chosenVariantRenderer == null)
        {
            _chosenVariantRenderer = _chosenVariant.GetComponent<MeshRenderer>();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        currentWaitTime = Random.Range(rotateDelayRange.x, rotateDelayRange.y);
        currentTime = 0;
    }

    // Update is called once per frame
    void Update()
    {
    }


    private Coroutine _flashingCoroutine;

    [Button]
    public int PickRandom()
    {
        foreach (var item in variants)
        {
            item.SetActive(false);
        }

        // The integer overload excludes the upper bound, so with 3 variants the index is 0, 1 or
        // 2.
        var random = Random.Range(0, variants.Count);
        _chosenVariant = variants[random];
        _chosenIndex = random;
        _chosenVariant.SetActive(true);
        // Refreshes the cached renderer so that flashing targets the variant now shown.
        _chosenVariantRenderer = _chosenVariant.GetComponent<MeshRenderer>();

        return random;
    }

    /// <summary>
    /// With insta set, it adds degrees about Y at once. Otherwise it tweens to an absolute local
    /// angle.
    /// </summary>
    public void Rotate(int degrees, bool insta = true)
    {
        if (insta)
        {
            _chosenVariant.transform.Rotate(new Vector3(0, degrees, 0));
            return;
        }

        Sequence rotate = DOTween.Sequence();
        // The target Y is built from the world Y, and X is always -90. For example, a world Y of
        // 90 with 90 degrees tweens to local (-90, 180, 0).
        rotate.Append(_chosenVariant.transform.DOLocalRotate(
            new Vector3(-90, _chosenVariant.transform.rotation.eulerAngles.y + degrees, 0), rotateTime));
    }
}
