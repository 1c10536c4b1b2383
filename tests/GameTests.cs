using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    private static Transform Find(string name)
    {
        return GameObject.Find(name).transform;
    }

    private static bool Playing(string clip)
    {
        return SFXAudioController.MusicSource.Append(BGMAudioController.MusicSource).Any(s => s.isPlaying && s.clip.name == clip);
    }

    [Fact]
    public void TitleScreensStartTheGame()
    {
        WorldLogic.IsStarted = false;
        Program.Build();
        Assert.True(Playing("splash"));
        Program.Type("click startbutton");
        Assert.False(WorldLogic.IsStarted);
        Program.Type("hover strelka");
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
}
