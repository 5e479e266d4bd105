using UnityEngine;

public class TabletHandler : MonoBehaviour
{
    /// <summary>
    /// Values are used as indexes into tabletPages, so the array must follow this order.
    /// </summary>
    public enum Page { System, Shop, Menu };

    public KeyCode tabletKey = KeyCode.Tab;
    public RectTransform tabletUI;
    private Page currentPage;
    public bool tabletEnabled = false;
    public Planet tabletFocusedPlanet;
    public RectTransform[] tabletPages;
    public CameraMove cam;
    public GameManager gameManager;

    // Start is called before the first frame update
    void Start()
    {
        // The tablet first opens on the shop page.
        currentPage = Page.Shop;

        // Replaces any inspector value with the main camera's CameraMove.
        cam = Camera.main.GetComponent<CameraMove>();
    }

    // Update is called once per frame
    void Update()
    {
        // Detect Tab key pressed
        if (Input.GetKeyDown(tabletKey))
            tabletEnabled = !tabletEnabled;

        // Stop Camera movement if on tablet
        if (cam.canMove == tabletEnabled)
        {
            // Keeps camera movement the opposite of the tablet state, and writes only when the two
            // disagree.
            cam.canMove = !tabletEnabled;
        }

        // Only update if state changed
        if (tabletEnabled != tabletUI.gameObject.activeSelf)
        {
            // Opening the tablet also refreshes the focused planet from the camera, through
            // SetPage.
            tabletUI.gameObject.SetActive(tabletEnabled);

            if (tabletEnabled)
            {
                // Get activePage active and all others inactive
                SetPage();
            }
        }
    }

    private void SetPage()
    {
        // Update currentplanet
        tabletFocusedPlanet = cam.focusedPlanet;

        for (int i = 0; i < tabletPages.Length; i++)
        {
            if (i == (int)currentPage)
            {
                tabletPages[i].gameObject.SetActive(true);
            }
            else
            {
                tabletPages[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// A closed tablet opens on the given page. Pressing the open page again closes the tablet, and
    /// any other page switches to it.
    /// </summary>
    public void ActivatePage(int page)
    {
        if (!tabletEnabled)
        {
            tabletEnabled = true;
            tabletUI.gameObject.SetActive(true);
        }
        else if (page == (int)currentPage)
        {
            // Close the Tablet if already on the page
            tabletEnabled = false;
            tabletUI.gameObject.SetActive(false);

            // Quit because no longer necessary to switch
            return;
        }

        // Switch to new page
        currentPage = (Page)page;
        SetPage();
    }

    public void ChangePlanet(int offset)
    {
        int current = gameManager.currentPSystem.planets.IndexOf(tabletFocusedPlanet);
        int n = gameManager.currentPSystem.planets.Count;
        // Wraps both ways: with 5 planets, 4 + 1 gives 0 and 0 - 1 gives 4. A negative offset must
        // not exceed the planet count.
        int next = current + offset;

        // Wrap around past the last planet
        if (next > n - 1)
        {
            next = next % n;
        }
        else if (next < 0)
        {
            // Negative index can't wrap circularly so do the math
            next = next + n;
        }

        tabletFocusedPlanet = gameManager.currentPSystem.planets[next];

        cam.FocusOnPlanet(next);
    }


    public void ResumeGame()
    {
        // Only clears the flag. Update then hides the UI and frees the camera on the next frame.
        tabletEnabled = false;
    }
}
