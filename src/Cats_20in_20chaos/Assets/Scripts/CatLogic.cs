/*
 * Walks a spawned cat between per-row x bounds and lets it knock items off placeholders it stands
 * over. The row id comes from the parent's name suffix and picks both the bounds in _allBorders
 * and the matching "placeholders_" object. Cats still parented under the "Cats" template object
 * stay put, and every cat is halted while WorldLogic.IsGame is false.
 */
using UnityEngine;
using System;
using System.Linq;
using Random = UnityEngine.Random;

public class CatLogic : MonoBehaviour
{
    /// <summary>
    /// Indexed by row id 0 to 4: column 0 is the left x bound and column 1 is the right x bound.
    /// </summary>
    private readonly float[,] _allBorders = new float[5,2]
    {
        {.68f, 6.24f},
        {-6.11f, -0.99f},
        {-8.36f, -2.78f},
        {.95f, 7.95f},
        {-.65f, 6.39f},
    };
    private Rigidbody2D body;
    private Animator animator;
    void Awake()
    {
        body = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
    }
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update ()
	{
        animator.SetInteger("speed", Convert.ToInt32(body.velocity.x));
	    if (WorldLogic.IsGame)
	    {
            if (!transform.parent.name.Contains("Cats"))
            {
                // A parent named "place_2", for example, gives row id 2.
                int parentId = Convert.ToInt32(transform.parent.name.Split('_')[1]);
                if (transform.position.x > _allBorders[parentId,1])
                {
                    body.velocity = new Vector2(-1,0);
                }
                if (transform.position.x < _allBorders[parentId, 0])
                {
                    body.velocity = new Vector2(1,0);
                }
                var trans = GameObject.Find("placeholders_" + parentId).transform.GetComponentsInChildren<Transform>();
                foreach (var placeGo in trans.Where(n => n.name.Contains("placeholder_")))
                {
                    var place = placeGo.position;
                    // Only acts when the cat's x is within 0.01 of a placeholder, and then with
                    // roughly a 30% chance per frame, since Range(0, 1000) yields 0 to 999.
                    if (Math.Abs(place.x - transform.position.x) < 0.01f && Random.Range(0, 1000) > 700)
                    {
                        // A cat moving right always knocks items off; otherwise a second roll of
                        // about 30% must pass.
                        if (body.velocity.x > 0 || Random.Range(0, 1000) > 700)
                        {
                            SFXAudioController.PlaySfx(SFXAudioController.CpAudioType.Meow);
                            var items = placeGo.GetComponentsInChildren<Transform>();
                            foreach (var item in items)
                            {
                                if (item.name.Contains("idle"))
                                {
                                    // Knocked items get gravity and a random spin of plus or minus
                                    // 10. Their sort order is raised by 200 so they draw above the
                                    // scene.
                                    item.GetComponent<Rigidbody2D>().gravityScale = 0.4f;
                                    item.GetComponent<Rigidbody2D>().angularVelocity = ((Random.Range(0, 1000) <= 500) ? -1 : 1) * 10f;
                                    item.GetComponent<SpriteRenderer>().sortingOrder = item.GetComponent<SpriteRenderer>().sortingOrder + 200;
                                }
                            }
                        }
                    }
                }

                // On about 1% of frames, a stopped cat starts walking at speed 1 in a random
                // direction.
                if (Random.Range(0, 1000) > 990)
                {
                    if (Math.Abs(body.velocity.x) < 0.01f)
                    {
                        transform.GetComponent<Rigidbody2D>().velocity = new Vector2(((Random.Range(0, 1000) <= 500) ? -1 : 1) * 1f, 0);
                    }
                }
            }
            
            
            
	    }
	    else
	    {
	        transform.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
	    }
	}
}
