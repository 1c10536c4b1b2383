/*
 * Handles an item falling to the floor and being clicked. Each frame, once the item drops below y
 * -4.8 and its name lacks "broken", it spawns a random replacement from WorldLogic.Items at its
 * parent's position. It then freezes, moves under the "Broken" object and takes its first child's
 * sprite and collider. Clicking a displaced, unbroken item snaps it back to its parent's position.
 * Clicking a broken item while WorldLogic.CleanerTiming is near zero destroys it.
 */
using System;
using UnityEngine;

public class ItemLogic : MonoBehaviour
{
    // 物品放下逻辑

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // 掉到地上部分
        if (transform.position.y < -4.8f && !transform.name.Contains("broken"))
        {
            GameObject newItem = Instantiate(WorldLogic.Items[UnityEngine.Random.Range(100, WorldLogic.Items.Count * 100) / 100 - 1].gameObject,
                transform.parent.position, Quaternion.identity);

            // The layer comes from the grandparent name's text after the first '_'; for example
            // "X_2" gives 10 + 10 * 2 = 30.
            newItem.GetComponent<SpriteRenderer>().sortingOrder = 10 + 10 * Convert.ToInt32(transform.parent.parent.name.Split('_')[1]);

            newItem.transform.parent = this.transform.parent;

            if (transform.name.Contains("laptop"))
            {
                // Breaking a laptop ends the game and switches to the punishment scene flag.
                WorldLogic.IsGame = false;
                PunishmentLogic.DadScene = true;
                BGMAudioController.SetLvl(3);
                SFXAudioController.PlaySfx(SFXAudioController.CpAudioType.GameOver);
            }

            SFXAudioController.PlaySfx(SFXAudioController.CpAudioType.Crash);

            // Moving the item under "Broken" is how OnMouseOver later tells broken items apart.
            this.transform.parent = GameObject.Find("Broken").transform;

            transform.GetComponent<Rigidbody2D>().gravityScale = 0;
            transform.GetComponent<Rigidbody2D>().angularVelocity = 0;
            transform.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

            transform.rotation = Quaternion.identity;

            this.transform.position = new Vector3(this.transform.position.x, -4.8f);//这里使用4.8是矮一点，4.9用来表示碰撞器位置

            // The "broken" prefix stops this block from running again on later frames.
            transform.name = "broken_" + System.DateTime.Now.ToFileTime() + "(Clone)";

            transform.GetComponent<PolygonCollider2D>().enabled = false;

            Transform[] children = GetComponentsInChildren<Transform>();
            // Index 0 is the item itself, so index 1 is its first child, holding the broken sprite
            // and collider.
            children[1].GetComponent<PolygonCollider2D>().enabled = true;
            transform.GetComponent<SpriteRenderer>().sprite = children[1].GetComponent<SpriteRenderer>().sprite;
        }
    }

    // 被捡起逻辑

    private void OnMouseOver()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // An item already at its parent's position is not picked up again.
            if (this.transform.parent.name != "Broken" && !transform.name.Contains("_broken(Clone)")
                && this.transform.position != this.transform.parent.position)
            {
                transform.GetComponent<Rigidbody2D>().gravityScale = 0;
                transform.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                transform.GetComponent<Rigidbody2D>().angularVelocity = 0;

                transform.rotation = Quaternion.identity;

                this.transform.position = this.transform.parent.position;

                transform.GetComponent<SpriteRenderer>().sortingOrder = 10 + 10 * Convert.ToInt32(transform.parent.parent.name.Split('_')[1]);
                SFXAudioController.PlaySfx(SFXAudioController.CpAudioType.Catch);
            }

            if (this.transform.parent.name == "Broken" && Math.Abs(WorldLogic.CleanerTiming) < 0.01f)
            {
                SFXAudioController.PlaySfx(SFXAudioController.CpAudioType.Broom);
                Destroy(transform.gameObject); // 清除完成
                // Restarts the wait before the next cleanup.
                WorldLogic.CleanerTiming = 20f;
            }
        }
    }
}
