/*
 * Handles the two title-screen buttons by object name. "strelka" hides its parent panel and
 * enables the start button's colliders. "startbutton" hides the title, shows the BG game object
 * and starts the round.
 */
using UnityEngine;

public class StartButton : MonoBehaviour {
    private GameObject _game;
	// Use this for initialization
	void Start () {
	    // Only the start button keeps the BG reference. It looks BG up here while BG is still
	    // active, then hides it at launch.
	    if (transform.name.Contains("startbutton"))
	    {
	        _game = GameObject.Find("BG");
            _game.SetActive(false);
	    }
	}
	
	// Update is called once per frame
	void Update () {
	}
    void OnMouseOver()
    {
        // Hovering enlarges the button by 10%; OnMouseExit restores its size.
        transform.localScale = new Vector3(1.1f, 1.1f);
        if (Input.GetMouseButtonDown(0))
        {
            switch (transform.name)
            {
                case "strelka":
                    transform.parent.gameObject.SetActive(false);
                    transform.gameObject.SetActive(false);
                    GameObject.Find("startbutton").GetComponent<CapsuleCollider2D>().enabled = true;
                    GameObject.Find("startbutton").GetComponent<CircleCollider2D>().enabled = true;
                    break;
                case "startbutton":
                    transform.parent.gameObject.SetActive(false);
                    transform.gameObject.SetActive(false);
                    _game.SetActive(true);
                    BGMAudioController.SetLvl(0);
                    WorldLogic.IsStarted = true;
                    break;
            }
        }
    }

    void OnMouseExit()
    {
        transform.localScale = new Vector3(1f, 1f);
    }
}
