using TMPro;
using UnityEngine;

/// <summary>
/// One fighter's entry on the HUD.
/// </summary>
public class PlayerInfo : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI hpText;

    public void UpdateHP(int hp)
    {
        hpText.SetText(hp.ToString());
    }
}
