using TMPro;
using UnityEngine;

/// <summary>
/// The arena's HUD: an entry for each fighter, the countdown, the clock, and the win, game over and pause
/// panels.
/// </summary>
public class UIController : MonoBehaviour
{
    public static UIController Instance;

    [SerializeField] private GameObject playerInfoPrefab;
    [SerializeField] private TextMeshProUGUI countdownText;
    [SerializeField] private TextMeshProUGUI timerText;
    [SerializeField] private GameObject gameWonPanel;
    [SerializeField] private GameObject gameOverPanel;
    [SerializeField] private GameObject pauseMenu;

    private float timeLeft;
    private bool clockRunning;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Id 0 is the player; enemies count from 1.
    /// </summary>
    public PlayerInfo AddPlayerInfo(int id)
    {
        PlayerInfo info = Instantiate(playerInfoPrefab).GetComponent<PlayerInfo>();
        info.name = id == 0 ? "Player HP" : "Enemy " + id + " HP";

        return info;
    }

    public void SetTimer(float seconds)
    {
        timeLeft = seconds;
        ShowTime();
    }

    public void SetCountdownText(string text)
    {
        countdownText.SetText(text);
    }

    public void StartClock()
    {
        clockRunning = true;
    }

    /// <summary>
    /// The clock shows the whole seconds left; at zero it stops and sudden death kills the player.
    /// </summary>
    private void Update()
    {
        if (!clockRunning) return;

        int shown = Mathf.CeilToInt(timeLeft);
        timeLeft -= Time.deltaTime;
        if (Mathf.CeilToInt(timeLeft) != shown) ShowTime();

        if (timeLeft <= 0)
        {
            clockRunning = false;
            GameManager.Instance.SuddenDeath();
        }
    }

    private void ShowTime()
    {
        timerText.SetText(Mathf.CeilToInt(timeLeft).ToString());
    }

    public void GameWon()
    {
        clockRunning = false;
        gameWonPanel.SetActive(true);
    }

    public void GameOver()
    {
        clockRunning = false;
        gameOverPanel.SetActive(true);
    }

    /// <summary>
    /// The pause panel freezes game time while it is shown.
    /// </summary>
    public void TogglePauseMenu()
    {
        bool paused = !pauseMenu.activeSelf;
        pauseMenu.SetActive(paused);
        Time.timeScale = paused ? 0 : 1;
    }
}
