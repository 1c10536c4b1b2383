/*
 * Drives the round. Start and Restart fill each placeholder under this object with a random item,
 * always a laptop for laptop slots, and record free cat spawn places from "place_N" names. Update
 * spawns a cat every 15 seconds while free places remain, and it hands control to PunishmentLogic
 * by clearing IsGame when the mom countdown runs low. It also advances the mm:ss survival timer on
 * screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class WorldLogic : MonoBehaviour
{
    /// <summary>
    /// Item templates: every child of "Items" whose name contains "_idle".
    /// </summary>
    public static List<Transform> Items = new List<Transform>();
    /// <summary>
    /// Ids of spawn places that have no cat yet; AddCat removes the id it uses.
    /// </summary>
    private static readonly List<int> _spawnPlacesId = new List<int>();
    private static GameObject _cleanerGameObject;
    public static Transform[] Cats;
    public static float CleanerTiming = 0;
    public static float NewCatTiming = 0;
    public static float MomTiming;
    private static float _achieveTimer = 0;
    /// <summary>
    /// While IsGame is false, cats and timers pause and PunishmentLogic runs. The start button sets
    /// IsStarted.
    /// </summary>
    public static bool IsGame = true;
    public static bool IsStarted = false;
    // Use this for initialization
    void Start ()
	{
	    _cleanerGameObject = GameObject.Find("cleaner");
        Cats = GameObject.Find("Cats").transform.GetComponentsInChildren<Transform>();
		var items = GameObject.Find("Items").transform.GetComponentsInChildren<Transform>();
        foreach (var item in items)
        {
            if (item.transform.name.Contains("_idle"))
            {
                Items.Add(item);
            }
        }

        MomTiming = Random.Range(30f, 60f);

        // Generate level places
        foreach (var place in GetComponentsInChildren<Transform>())
        {
            if (place.name.Contains("placeholder_laptop"))
            {
                var item = Instantiate(GameObject.Find("laptop_idle"), place.position, Quaternion.identity);
                item.GetComponent<SpriteRenderer>().sortingOrder = 30;
                item.transform.parent = place;
            }
            else if (place.name.Contains("placeholder_"))
            {
                // With 3 templates, Range(100, 300) yields 100 to 299; dividing by 100 gives 1 or
                // 2, and minus 1 gives index 0 or 1.
                var item = Instantiate(Items[Random.Range(100, Items.Count * 100) / 100 - 1].gameObject, place.position, Quaternion.identity);
                // Sort order is 10 plus ten per row id, so a parent named "placeholders_2" gives
                // 30. AddCat gives cats 10*row+9, so each row's cat draws just under that row's
                // items.
                item.GetComponent<SpriteRenderer>().sortingOrder = 10 + 10 * Convert.ToInt32(place.parent.name.Split('_')[1]);
                item.transform.parent = place;
            }
            else if (place.name.Contains("place_"))
            {
                _spawnPlacesId.Add(Convert.ToInt32(place.name.Split('_')[1]));
            }
        }
    }

    // Restart
    public static void Restart()
    {
        _achieveTimer = 0;
        CleanerTiming = 0;
        NewCatTiming = 0;
        IsGame = true;
        MomTiming = Random.Range(30f, 60f);
        _spawnPlacesId.Clear();
        // Destroys every cloned item and cat under BG before refilling. Destroy is deferred to the
        // end of the frame, and the refill loop reuses this same child array.
        var children = GameObject.Find("BG").transform.GetComponentsInChildren<Transform>();
        foreach (var child in children)
        {
            if (child.name.Contains("(Clone)"))
            {
                Destroy(child.gameObject);
            }
        }
        foreach (var place in children)
        {
            if (place.name.Contains("placeholder_laptop"))
            {
                var item = Instantiate(GameObject.Find("laptop_idle"), place.position, Quaternion.identity);
                item.GetComponent<SpriteRenderer>().sortingOrder = 30;
                item.transform.parent = place;
            }
            else if (place.name.Contains("placeholder_"))
            {
                var item = Instantiate(Items[Random.Range(100, Items.Count * 100) / 100 - 1].gameObject, place.position, Quaternion.identity);
                item.GetComponent<SpriteRenderer>().sortingOrder = 10 + 10 * Convert.ToInt32(place.parent.name.Split('_')[1]);
                item.transform.parent = place;
            }
            else if (place.name.Contains("place_"))
            {
                _spawnPlacesId.Add(Convert.ToInt32(place.name.Split('_')[1]));
            }
        }
    }

    // New Cat
    private void AddCat()
    {
        // Uses the same index pattern as the item pick: with 4 free places, Range(100, 400) gives
        // index 0 to 2.
        int catPlaceId = _spawnPlacesId[Random.Range(100, _spawnPlacesId.Count*100)/100 - 1];
        _spawnPlacesId.Remove(catPlaceId);
        var catPlace = GameObject.Find("place_" + catPlaceId).transform;
        // Nothing is subtracted here, so the index runs from 1 to Length-1. That skips Cats[0],
        // which is the "Cats" object itself, because GetComponentsInChildren includes the root.
        var cat = Instantiate(Cats[Random.Range(100, Cats.Length * 100) / 100].gameObject, catPlace.position, Quaternion.identity);
        cat.GetComponent<SpriteRenderer>().sortingOrder = 10 * Convert.ToInt32(catPlace.name.Split('_')[1]) + 9;
        cat.transform.parent = catPlace;
    }

    // Update is called once per frame
    void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
	    if (IsGame && IsStarted)
	    {
            // new cat
            if (_spawnPlacesId.Count > 0)
            {
                // When less than one frame remains, a cat spawns and the timer resets to 15
                // seconds. The timer starts at 0, so the first cat appears on the first played
                // frame.
                if (NewCatTiming >= Time.deltaTime)
                {
                    NewCatTiming -= Time.deltaTime;
                }
                else
                {
                    NewCatTiming = 15;
                    AddCat();
                }
            }
            
            // mom scene time
            if (MomTiming > Time.deltaTime + 2)
            {
                MomTiming -= Time.deltaTime;
            }
            else
            {
                IsGame = false;
            }
            // cleaner
            if (CleanerTiming > Time.deltaTime)
            {
                CleanerTiming -= Time.deltaTime;
            }
            else
            {
                CleanerTiming = 0;
            }
            // timer
            _achieveTimer += Time.deltaTime;
	    }
        // Runs even while paused, so the cleaner's visibility and the timer text stay current.
        _cleanerGameObject.SetActive(CleanerTiming < .01f);
	    GameObject.Find("TimerText").transform.GetComponent<Text>().text = ((int) _achieveTimer/60).ToString("00") + ":" + ((int) _achieveTimer%60).ToString("00");
	}
}
