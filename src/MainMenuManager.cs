/*
 * Main menu controller. Each button plays a click sound, then loads the game scene, quits, or
 * swaps between the main and store panels. It also shows the current ammo taken from the save
 * data.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuManager : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI currAmmo;
    [SerializeField] private GameObject mainMenu;
    [SerializeField] private GameObject storeMenu;

    private AudioSource menuSound;
    [SerializeField] private AudioClip clickSound;

    public static MainMenuManager Instance;

    void Start()
    {
        menuSound = GetComponent<AudioSource>();

        SetCurrentAmmo();
    }

    public void StartGame()
    {
        menuSound.PlayOneShot(clickSound);
        // Loads the scene at build index 1.
        SceneManager.LoadScene(1);
    }

    private void Awake() {
        Instance = this;
    }

    public void Exit()
    {
        menuSound.PlayOneShot(clickSound);
        Application.Quit();
    }

    public void GoToStore()
    {
        menuSound.PlayOneShot(clickSound);
        mainMenu.SetActive(false);
        storeMenu.SetActive(true);
    }

    public void GoToMenu()
    {
        menuSound.PlayOneShot(clickSound);
        mainMenu.SetActive(true);
        storeMenu.SetActive(false);
    }

    public void SetCurrentAmmo()
    {
        // Ammo is shown as the saved bullet level times rate. For example, 3 × 50 displays 150.
        currAmmo.SetText((SaveManager.Instance.currBullets * SaveManager.Instance.rate).ToString());
    }
}
