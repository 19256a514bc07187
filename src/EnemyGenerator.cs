/*
 * Randomizes an enemy's look at start. A rolled type turns on two of hair, beard, hat and face
 * pieces; it may also turn on one armor piece and always turns on one gun, then recolors body
 * material slots. Body materials are copied in Awake and written back as a whole array, because
 * Renderer.materials returns a copy. Hair and beard share one rolled colour, and the face gets an
 * item colour.
 */
using UnityEngine;

public class EnemyGenerator : MonoBehaviour
{

    public GameObject[] hairstyles;
    public GameObject[] face;
    public GameObject[] beardstyles;

    public Material[] haircolors;

    Renderer hairRenderer;
    Renderer beardRenderer;

    public GameObject[] guns;
    public GameObject[] armor;
    public GameObject[] hats;
    public Material[] itemcolors;

    Renderer hatRenderer;
    Renderer faceRenderer;

    public Material[] skinTones;
    public Material[] pantscolors;
    public Material[] shirtscolors;
    public Material[] bootcolors;

    public GameObject body;
    Material[] bodyMaterials;

    Renderer _renderer;

    void Awake()
    {
        _renderer = body.GetComponent<Renderer>();
        bodyMaterials = _renderer.materials;
    }

    private void Start()
    {
        // The integer Random.Range excludes the upper bound, so hairType is 0 to 3: 0 gives hair
        // and beard, 1 hair and face, 2 beard and hat, and 3 hat and face.
        int hairType = Random.Range(0, 4);

        if (hairType == 0 || hairType == 1)
        {
            int id = Random.Range(0, hairstyles.Length);

            hairRenderer = hairstyles[id].GetComponent<Renderer>();
            hairstyles[id].SetActive(true);
        }

        if (hairType == 0 || hairType == 2)
        {
            int id = Random.Range(0, beardstyles.Length);
            beardRenderer = beardstyles[id].GetComponent<Renderer>();
            beardstyles[id].SetActive(true);
        }

        if (hairType == 2 || hairType == 3)
        {
            int id = Random.Range(0, hats.Length);
            hatRenderer = hats[id].GetComponent<Renderer>();
            hats[id].SetActive(true);
        }

        if (hairType == 1 || hairType == 3)
        {
            int id = Random.Range(0, face.Length);
            faceRenderer = face[id].GetComponent<Renderer>();
            face[id].SetActive(true);
        }

        // Two extra outcomes mean no armor; with 3 pieces, for example, 3 of 5 equally likely
        // rolls turn one on.
        int armorType = Random.Range(0, armor.Length + 2);

        if (armorType < armor.Length)
            armor[armorType].SetActive(true);

        guns[Random.Range(0, guns.Length)].SetActive(true);

        int shirtcolor = Random.Range(0, shirtscolors.Length);
        // Writes slots 1, 5, 0 and 2 for shirt, boots, skin and pants, so the body renderer needs
        // at least six materials.
        bodyMaterials[1] = shirtscolors[shirtcolor];

        int bootcolor = Random.Range(0, bootcolors.Length);
        bodyMaterials[5] = bootcolors[bootcolor];

        int skinTone = Random.Range(0, skinTones.Length);
        bodyMaterials[0] = skinTones[skinTone];

        int pantscolor = Random.Range(0, pantscolors.Length);
        bodyMaterials[2] = pantscolors[pantscolor];

        // Assigning the whole array back is what applies the new colours to the renderer.
        _renderer.materials = bodyMaterials;


        int itemcolor = Random.Range(0, itemcolors.Length);
        int haircolor = Random.Range(0, haircolors.Length);

        // Each renderer is set only in the branch that assigned it above, so these conditions must
        // match those branches, or a null renderer is used.
        if (hairType == 0 || hairType == 2)
            beardRenderer.material = haircolors[haircolor];

        if (hairType == 0 || hairType == 1)
            hairRenderer.material = haircolors[haircolor];

        if (hairType == 1 || hairType == 3)
            faceRenderer.material = itemcolors[itemcolor];
    }
}
