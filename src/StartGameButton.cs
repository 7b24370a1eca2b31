using UnityEngine;

public class StartGameButton : MonoBehaviour
{
    public GameObject UIToDisable;
    // Use this for initialization
    void Start()
    {
        // Play is frozen until StartGame. While timeScale is 0, deltaTime is 0, so shot timers and
        // movement stall.
        Time.timeScale = 0;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void StartGame()
    {
        UIToDisable.SetActive(false);
        Time.timeScale = 1;
    }
    public void RestartGame() {
        // Scene 0 reloads, and Start pauses play again.
        Application.LoadLevel(0);
    }
}
