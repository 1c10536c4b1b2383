/*
 * Enlarges the button under the mouse. On left click, it resets music, punishment and world state
 * for a new round.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

public class GameoverButton : MonoBehaviour 
{
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	void OnMouseOver()
	{
	    transform.localScale = new Vector3(1.1f, 1.1f);
        if (Input.GetMouseButtonDown(0))
        {
            // Level 0 restarts the first loop track.
            BGMAudioController.SetLvl(0);
            PunishmentLogic.Restart();
            WorldLogic.Restart();
        }
	}

	void OnMouseExit()
	{
        transform.localScale = new Vector3(1f, 1f);
	}
}
