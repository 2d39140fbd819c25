/*
 * Drives FBItem through the stub player loop and checks what it leaves behind: the recorded Java
 * calls, Time.timeScale, or the coin total in PlayerPrefs. Each test taps or plays frames of 1/64
 * s. xUnit builds a new instance for each test, so the constructor resets the shared static stub
 * state before every test: a 1280 by 720 screen, normal time, the real assets folder and an empty
 * call list.
 */
using System;
using UnityEngine;
using Xunit;

public class FBItemTests
{
    private const float step = 1f / 64;
    private static readonly string assets = Application.streamingAssetsPath;
    private FBItem item = new FBItem();

    /// <summary>
    /// PlayerPrefs is not reset here, because its file outlives the run, so tests read a value
    /// first or set it themselves.
    /// </summary>
    public FBItemTests()
    {
        Screen.width = 1280;
        Screen.height = 720;
        Time.timeScale = 1;
        Application.streamingAssetsPath = assets;
        AndroidJavaObject.calls.Clear();
    }

    private void play(float seconds)
    {
        // Seconds are rounded to whole frames: 4.5 s is 288 frames and 0.5 s is 32, so playing 4.5
        // then 0.5 reaches 5 s exactly.
        for (int i = (int)Math.Round(seconds / step); i > 0; i--) item.frame(step);
    }

    private void tap(float x, float y)
    {
        item.frame(step, (x, y));
    }

    [Fact]
    public void taps_on_the_shown_overlay_reach_the_ad_bridge()
    {
        tap(640, 360);
        item.show();
        play(step);
        tap(640, 360);
        tap(10, 10);
        tap(940, 190);
        item.set_notif("com.example.ads");
        tap(10, 10);
        item.set_notif(null);
        tap(10, 10);
        item.hide();
        tap(640, 360);
        Assert.Equal(new[] { "com.unity3d.player.mm.abc2", "com.unity3d.player.mm.abc1", "com.unity3d.player.mm.abc3", "com.example.ads.abc1" }, AndroidJavaObject.calls);
    }

    [Fact]
    public void add_coins_adds_to_total_coins()
    {
        // The total is read first because the file may hold coins from earlier runs.
        int total = PlayerPrefs.GetInt("TotalCoins");
        item.add_coins("30");
        item.add_coins("12");
        Assert.Equal(total + 42, PlayerPrefs.GetInt("TotalCoins"));
    }

    [Fact]
    public void show_delay_shows_at_five_seconds()
    {
        item.show_delay();
        play(4.5f);
        Assert.False(item.is_show());
        play(0.5f);
        Assert.True(item.is_show());
    }

    [Fact]
    public void start_ad_from_the_second_launch_and_unlisted_package_freezes_at_five_seconds()
    {
        PlayerPrefs.SetInt("start_nums", 0);
        play(4.5f);
        Assert.Equal(1, Time.timeScale);
        play(5.5f);
        Assert.Equal(0, Time.timeScale);
        Assert.Empty(AndroidJavaObject.calls);

        item = new FBItem();
        Time.timeScale = 1;
        play(10);
        Assert.Equal(new[] { "com.unity3d.player.mm.show_start_ad" }, AndroidJavaObject.calls);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void without_its_art_the_shown_overlay_takes_no_taps()
    {
        Application.streamingAssetsPath = "missing";
        item.show();
        tap(640, 360);
        tap(10, 10);
        Assert.Empty(AndroidJavaObject.calls);
    }
}
