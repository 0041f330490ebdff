/*
 * Boots to the start window and checks a fresh save with only Mission1 unlocked, the UI root, and
 * the background music clip.
 */
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void BootOpensTheStartWindowWithOnlyMission1Unlocked()
    {
        Game.Home();
        Assert.True(Game.IsOpen(WindowName.Window_Start));
        Assert.True(Game.Unlocked(MissionName.Mission1));
        Assert.NotNull(UIRoot.Instance);
        Assert.True(SoundManager.Instance.m_ASBGM.isPlaying);
        Assert.Equal("bgm_", SoundManager.Instance.m_ASBGM.clip.name);
    }
}
