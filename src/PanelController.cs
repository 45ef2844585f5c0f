/*
 * Keeps at most one of four UI panels visible through these methods: each Show method hides all of
 * them before enabling its own, and Start hides them all.
 */
using UnityEngine;

public class PanelController : Singleton<PanelController>
{
    public GameObject nextRoundPanel = null;

    public GameObject gameOverPanel = null;

    public GameObject losePanel = null;

    public GameObject splashPanel = null;

    // Use this for initialization
    void Start()
    {
        HideAll();
    }

    /* Show / Hide panels */
    public void HideAll()
    {
        // Every panel must be assigned, since each is dereferenced here; a null one throws and
        // leaves the panels after it visible.
        nextRoundPanel.SetActive(false);
        gameOverPanel.SetActive(false);
        losePanel.SetActive(false);
        splashPanel.SetActive(false);
    }

    public void ShowGameOverPanel()
    {
        HideAll();
        gameOverPanel.SetActive(true);
    }

    public void ShowLosePanel()
    {
        HideAll();
        losePanel.SetActive(true);
    }

    public void ShowNextRoundPanel()
    {
        HideAll();
        nextRoundPanel.SetActive(true);
    }

    public void ShowSplashPanel()
    {
        HideAll();
        splashPanel.SetActive(true);
    }
}
