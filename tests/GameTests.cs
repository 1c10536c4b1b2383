/*
 * xUnit tests that play the game through Program.Type commands, as a console user would, then
 * inspect the scene and the static fields of the game scripts. NewGame resets WorldLogic's static
 * state, rebuilds the scene, clicks through both title screens, calls WorldLogic.Restart and sets
 * NewCatTiming to 1000. NewCat later sets NewCatTiming to 0 for one frame and expects exactly one
 * cloned cat. Helpers find objects, take the item under a placeholder, list the spawned cats,
 * check which clip is playing, and drop an item below the floor. Until runs frames until a
 * condition holds or 2000 frames pass.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    private static void NewGame()
    {
        // WorldLogic's static fields outlive a scene, so they are cleared before Build replaces
        // Engine.Scene.
        WorldLogic.Items.Clear();
        WorldLogic.IsStarted = false;
        Program.Build();
        // Clicking strelka first is what lets the start button react, as TitleScreensStartTheGame
        // shows.
        Program.Type("click strelka");
        Program.Type("click startbutton");
        Program.Type("wait 0.02");
        WorldLogic.Restart();
        WorldLogic.NewCatTiming = 1000;
        Program.Type("wait 0.02");
    }

    private static Transform Find(string name)
    {
        return GameObject.Find(name).transform;
    }

    private static Transform ItemOn(string placeholder)
    {
        // The placeholder's own transform comes first in the list, so index 1 is the first object
        // under it: the item placed there.
        return Find(placeholder).GetComponentsInChildren<Transform>()[1];
    }

    private static Transform[] Cats()
    {
        // The templates under Cats keep their plain names, while Instantiate appends "(Clone)", so
        // only spawned cats are counted.
        return Engine.Scene.GetComponentsInChildren<CatLogic>().Select(c => c.transform).Where(t => t.name.EndsWith("(Clone)")).ToArray();
    }

    private static Transform NewCat()
    {
        WorldLogic.NewCatTiming = 0;
        Program.Type("wait 0.02");
        // Single throws unless exactly one clone exists.
        return Cats().Single();
    }

    private static bool Playing(string clip)
    {
        // Checks every SFX source plus the BGM source, matching by clip name among those still
        // playing.
        return SFXAudioController.MusicSource.Append(BGMAudioController.MusicSource).Any(s => s.isPlaying && s.clip.name == clip);
    }

    private static void Click(Transform t)
    {
        // Program.Find takes its first name from anywhere in the scene but the second only from
        // that object's direct children, so "placeholder_0_1/cup_idle(Clone)" picks the item under
        // that placeholder.
        Program.Type("click " + t.parent.name + "/" + t.name);
    }

    private static void Break(Transform item)
    {
        // Moves the item to y -5, below the Broken anchor at -4.8, and runs one frame so scripts
        // can react.
        item.position = new Vector3(item.position.x, -5);
        Program.Type("wait 0.02");
    }

    private static void Until(Func<bool> done)
    {
        // 2000 frames is 40 seconds of game time. A condition that never holds ends the loop
        // instead of hanging, and the asserts that follow fail.
        for (var i = 0; i < 2000 && !done(); i++)
        {
            Program.Type("wait 0.02");
        }
    }

    [Fact]
    public void TitleScreensStartTheGame()
    {
        WorldLogic.IsStarted = false;
        Program.Build();
        // Build already runs one frame, so the splash clip plays before any command is typed.
        Assert.True(Playing("splash"));
        Program.Type("click startbutton");
        Assert.False(WorldLogic.IsStarted);
        Program.Type("hover strelka");
        // Hovering scales strelka to 1.1. Pointing at intro moves the pointer away, and strelka
        // returns to 1.
        Assert.Equal(1.1f, Find("strelka").localScale.x);
        Program.Type("hover intro");
        Assert.Equal(1f, Find("strelka").localScale.x);
        Program.Type("click strelka");
        Assert.Null(GameObject.Find("intro"));
        Program.Type("click startbutton");
        Assert.Null(GameObject.Find("title"));
        Assert.NotNull(GameObject.Find("BG"));
        Assert.True(WorldLogic.IsStarted);
        Assert.True(Playing("lp1"));
    }

    [Fact]
    public void LevelSetUpPutsOneItemOnEveryPlaceholder()
    {
        NewGame();
        foreach (var holder in Engine.Scene.GetComponentsInChildren<Transform>().Where(t => t.name.StartsWith("placeholder_")))
        {
            var item = ItemOn(holder.name);
            Assert.Single(holder.GetComponentsInChildren<ItemLogic>());
            Assert.Equal(holder.name == "placeholder_laptop", item.name == "laptop_idle(Clone)");
            Assert.Equal(holder.position, item.position);
            // The expected order is 10 + 10 × the shelf number taken from the placeholders_N name,
            // so items on placeholders_3 have order 40.
            Assert.Equal(10 + 10 * int.Parse(holder.parent.name.Split('_')[1]), item.GetComponent<SpriteRenderer>().sortingOrder);
        }
    }

    [Fact]
    public void CatsArriveWalkTheirShelfAndStopWhilePaused()
    {
        NewGame();
        WorldLogic.MomTiming = 100;
        var cat = NewCat();
        var body = cat.GetComponent<Rigidbody2D>();
        var frames = 0;
        for (; Cats().Length == 1 && frames < 2000; frames++)
        {
            // The cat is pinned to its place anchor each frame. The loop ends when Cats() no
            // longer has exactly one entry: 750 frames is 15 seconds, with one frame of slack
            // either way.
            cat.position = cat.parent.position;
            Program.Type("wait 0.02");
        }
        Assert.InRange(frames, 749, 751);
        Until(() => body.velocity.x != 0);
        // A cat at x 8.5 ends up heading left and one at x -9 heading right.
        cat.position = new Vector3(8.5f, cat.position.y);
        Program.Type("wait 0.02");
        Assert.Equal(-1, body.velocity.x);
        cat.position = new Vector3(-9, cat.position.y);
        Program.Type("wait 0.02");
        Assert.Equal(1, body.velocity.x);
        for (var i = 0; i < 5; i++)
        {
            WorldLogic.NewCatTiming = 0;
            Program.Type("wait 0.02");
        }
        // Five forced spawns leave exactly one cat under each of the five place anchors.
        Assert.All(Enumerable.Range(0, 5), n => Assert.Single(Find("place_" + n).GetComponentsInChildren<CatLogic>()));
        WorldLogic.IsGame = false;
        Program.Type("wait 0.02");
        Assert.All(Cats(), c => Assert.Equal(0, c.GetComponent<Rigidbody2D>().velocity.x));
    }

    [Fact]
    public void CatAtAPlaceholderKnocksItsItemOff()
    {
        NewGame();
        var cat = NewCat();
        // The cat's parent is place_N, so the split yields N and picks the first placeholder of
        // that shelf.
        var holder = Find("placeholders_" + cat.parent.name.Split('_')[1]).GetComponentsInChildren<Transform>()[1];
        var item = ItemOn(holder.name);
        var order = item.GetComponent<SpriteRenderer>().sortingOrder;
        Until(() =>
        {
            cat.position = holder.position;
            cat.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            // Each frame the cat is held still on the placeholder until the item's gravity turns
            // positive.
            return item.GetComponent<Rigidbody2D>().gravityScale > 0;
        });
        Assert.Equal(0.4f, item.GetComponent<Rigidbody2D>().gravityScale);
        // The fallen item's sorting order is raised by exactly 200.
        Assert.Equal(order + 200, item.GetComponent<SpriteRenderer>().sortingOrder);
    }

    [Fact]
    public void FallenItemBreaksAndABrokenLaptopEndsTheGame()
    {
        NewGame();
        var item = ItemOn("placeholder_0_1");
        item.GetComponent<Rigidbody2D>().gravityScale = 0.4f;
        Until(() => item.parent.name == "Broken");
        Assert.StartsWith("broken_", item.name);
        // Renderer index 0 is the item itself and index 1 is its broken child, whose sprite the
        // item now shows. The colliders swap the same way.
        Assert.Equal(item.GetComponentsInChildren<SpriteRenderer>()[1].sprite, item.GetComponent<SpriteRenderer>().sprite);
        Assert.False(item.GetComponent<PolygonCollider2D>().enabled);
        Assert.True(item.GetComponentsInChildren<PolygonCollider2D>()[1].enabled);
        // A fresh item sits on the emptied placeholder.
        Assert.Equal(Find("placeholder_0_1").position, ItemOn("placeholder_0_1").position);
        Assert.True(Playing("crashine"));
        Assert.True(WorldLogic.IsGame);
        Break(ItemOn("placeholder_laptop"));
        Program.Type("wait 0.02");
        Assert.False(WorldLogic.IsGame);
        Assert.NotNull(GameObject.Find("dad"));
        Assert.False(BGMAudioController.MusicSource.isPlaying);
        Assert.True(Playing("gameomeow"));
    }

    [Fact]
    public void ClickCatchesAFallingItemButNotOneAtRest()
    {
        NewGame();
        var item = ItemOn("placeholder_0_1");
        Click(item);
        // Clicking an item at rest plays neither catch sound.
        Assert.False(Playing("catch") || Playing("catch2"));
        item.GetComponent<Rigidbody2D>().gravityScale = 0.4f;
        // 25 frames of falling at gravity 0.4 before the click.
        Program.Type("wait 0.5");
        Click(item);
        Assert.Equal(Find("placeholder_0_1").position, item.position);
        Assert.Equal(0, item.GetComponent<Rigidbody2D>().gravityScale);
        Assert.True(Playing("catch") || Playing("catch2"));
    }

    [Fact]
    public void BroomSweepsOneBrokenItemThenRests()
    {
        NewGame();
        var first = ItemOn("placeholder_0_1");
        var second = ItemOn("placeholder_0_2");
        Break(first);
        Break(second);
        Click(first);
        // A null parent means the destroyed item was detached at the end of the frame.
        Assert.Null(first.parent);
        Assert.True(Playing("brooom"));
        Assert.Null(GameObject.Find("cleaner"));
        Click(second);
        // While the cleaner is gone, a second click leaves the item under Broken.
        Assert.Equal(Find("Broken"), second.parent);
        // 20.1 seconds is 1005 frames, after which the cleaner object is findable again.
        Program.Type("wait 20.1");
        Assert.NotNull(GameObject.Find("cleaner"));
    }

    [Fact]
    public void MomStrikesForBrokenThingsAndTheThirdBringsDad()
    {
        NewGame();
        WorldLogic.MomTiming = 0;
        // MomTiming 0 brings mom within the next five frames.
        Program.Type("wait 0.1");
        Assert.NotNull(GameObject.Find("mom"));
        Assert.False(WorldLogic.IsGame);
        // 155 frames later the game resumes and mom is gone.
        Program.Type("wait 3.1");
        Assert.True(WorldLogic.IsGame);
        Assert.Null(GameObject.Find("mom"));
        Assert.Equal(0, PunishmentLogic.MistakesCount);
        Action visit = () =>
        {
            Break(ItemOn("placeholder_0_1"));
            WorldLogic.MomTiming = 0;
            Program.Type("wait 0.1");
            Assert.True(Playing("mumah"));
            Program.Type("wait 3.1");
        };
        visit();
        // Each visit after a break raises a strike mark from order -10 to 10, and the music moves
        // on: lp2, then lp3.
        Assert.Equal(10, Find("strike_1").GetComponent<SpriteRenderer>().sortingOrder);
        Assert.True(Playing("lp2"));
        Assert.Equal(0, Find("Broken").childCount);
        Assert.True(WorldLogic.IsGame);
        visit();
        Assert.True(Playing("lp3"));
        visit();
        Assert.NotNull(GameObject.Find("dad"));
        Assert.False(BGMAudioController.MusicSource.isPlaying);
        Program.Type("click gameover");
        // The game over click resets the strikes to -10. The visit after it checks that mom still
        // works in the new round.
        Assert.Equal(-10, Find("strike_3").GetComponent<SpriteRenderer>().sortingOrder);
        Program.Type("wait 1");
        visit();
    }

    [Fact]
    public void GameOverButtonStartsANewRound()
    {
        NewGame();
        var cat = NewCat();
        var item = ItemOn("placeholder_0_1");
        Break(ItemOn("placeholder_laptop"));
        Program.Type("wait 0.02");
        Program.Type("hover gameover");
        Assert.Equal(1.1f, Find("gameover").localScale.x);
        Program.Type("click gameover");
        Assert.Null(GameObject.Find("dad"));
        Assert.Null(cat.parent);
        Assert.Null(item.parent);
        Assert.Equal(0, Find("Broken").childCount);
        Assert.Equal(Find("placeholder_0_1").position, ItemOn("placeholder_0_1").position);
        // The game over click resets the timer text to "00:00".
        Assert.Equal("00:00", Find("TimerText").GetComponent<Text>().text);
        Assert.True(Playing("lp1"));
    }

    [Fact]
    public void TimerShowsPlayTimeAndStandsStillWhilePaused()
    {
        NewGame();
        WorldLogic.MomTiming = 100;
        Program.Type("wait 61");
        // 61 seconds shows as "01:01", minutes then seconds.
        Assert.Equal("01:01", Find("TimerText").GetComponent<Text>().text);
        WorldLogic.IsGame = false;
        Program.Type("wait 2");
        // While IsGame is false, 100 frames leave the text unchanged.
        Assert.Equal("01:01", Find("TimerText").GetComponent<Text>().text);
    }

    [Fact]
    public void FourthSoundIsDroppedWhileThreePlay()
    {
        // Build alone is enough here: no level or cats are needed to play sounds.
        Program.Build();
        SFXAudioController.PlaySfx(SFXAudioController.CpAudioType.Crash);
        SFXAudioController.PlaySfx(SFXAudioController.CpAudioType.Broom);
        SFXAudioController.PlaySfx(SFXAudioController.CpAudioType.MomCleanup);
        SFXAudioController.PlaySfx(SFXAudioController.CpAudioType.MomRage);
        Assert.True(Playing("crashine") && Playing("brooom") && Playing("cleanup"));
        // SFX has three audio sources, so a fourth request while three play gets none.
        Assert.False(Playing("mumah"));
    }

    [Fact]
    public void EscapeQuits()
    {
        NewGame();
        Program.Type("key escape");
        // Escape leads to Application.Quit, which turns Engine.Running false.
        Assert.False(Engine.Running);
    }
}
