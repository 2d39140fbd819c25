/*
 * Shows a full-screen overlay of clickable images, runs delayed Android-side calls and repeats a
 * package-name check. Start caches the screen size, builds the layout rectangles, starts three
 * coroutines that load the images from streaming assets, and schedules the delayed work. OnGUI
 * draws nothing until show() clears is_hide. Every click goes through notif, which calls a static
 * Java method whose name is noti_methods plus a number: 1 for the four border panels, 2 for the
 * central image and 3 for the close button.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;


public class FBItem : MonoBehaviour
{
    private bool is_hide = true;
    private Texture tex_coins;
    private Texture tex_background;
    private Texture tex_close;

    private float screen_width;
    private float screen_height;
    /// <summary>
    /// The Java class that notif instantiates; set_notif replaces it, and a null value turns every
    /// click into a no-op.
    /// </summary>
    private string noti = "com.unity3d.player.mm";
    /// <summary>
    /// Prefix of the static method name that notif calls, so with id 2 the call targets "abc2".
    /// </summary>
    private string noti_methods = "abc";

    private Rect rect_coins;
    private Rect[] rect_background;
    private Rect rect_close;


    void OnGUI()
    {
        // Hidden is the initial state, so nothing appears until show or show_delay runs.
        if (is_hide) return;
        // load_tex assigns placeholder textures in Start, so this check only skips frames where a
        // texture field is still null.
        if (tex_null())
        {
            return;
        }
        // Draw order sets layering: later buttons draw on top, so the close button and central
        // image sit above the panels.
        draw_back();
        draw_close();
        draw_coins();
        draw_close();
    }
    public bool is_show()
    {
        return !is_hide;
    }

    public void onad_success()
    {
       
    }

    private void draw_back()
    {
        GUIStyle style = new GUIStyle();
        style.alignment = TextAnchor.MiddleCenter;
        style.fontSize = 25;
        style.normal.textColor = Color.white;
        style.normal.background = (Texture2D)tex_background;

        // The four panels frame the central image, and a click on any of them sends id 1.
        if (GUI.Button(rect_background[0], "", style))
        {
            notif(1);
        }
        if (GUI.Button(rect_background[1], "", style))
        {
            notif(1);
        }
        if (GUI.Button(rect_background[2], "", style))
        {
            notif(1);
        }
        if (GUI.Button(rect_background[3], "", style))
        {
            notif(1);
        }
    }

    private void draw_coins()
    {
        GUIStyle style = new GUIStyle();
        style.alignment = TextAnchor.MiddleCenter;
        style.fontSize = 25;
        style.normal.textColor = Color.white;
        style.normal.background = (Texture2D)tex_coins;

        if (GUI.Button(rect_coins, "", style))
        {
            notif(2);
        }
    }

    private void draw_close()
    {
        GUIStyle style = new GUIStyle();
        style.alignment = TextAnchor.MiddleCenter;
        style.fontSize = 25;
        style.normal.textColor = Color.white;
        style.normal.background = (Texture2D)tex_close;
        if (GUI.Button(rect_close, "", style))
        {
            notif(3);
        }
    }

    private bool tex_null()
    {
        if (tex_coins == null)
        {
            return true;
        }
        if (tex_close == null)
        {
            return true;
        }
        if (tex_background == null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Parses str as a decimal integer and adds it to the stored TotalCoins, which reads as 0 when
    /// absent; e.g. a stored 100 plus "25" gives 125. Non-numeric text makes Int32.Parse throw
    /// before anything is saved.
    /// </summary>
    public void add_coins(string str)
    {
        int coins =  Int32.Parse(str);
        int total = PlayerPrefs.GetInt("TotalCoins");
        PlayerPrefs.SetInt("TotalCoins", total + coins);
    }

    /// <summary>
    /// Coordinates use a 1920x1080 reference. The central image spans x 480..1440 and y 270..810,
    /// and the panels fill the left and right 480-wide strips plus the top and bottom 270-high
    /// bands between them. The 66x66 close button ends at the central image's right edge
    /// (1374+66=1440).
    /// </summary>
    private void init_rect()
    {
        rect_coins = new Rect(480, 270, 960, 540);
        rect_coins = to_screen(rect_coins);
        rect_close = new Rect(1374, 270, 66, 66);
        rect_close = to_screen(rect_close);
        rect_background = new Rect[4];
        rect_background[0] = new Rect(0, 0, 480, 1080);
        rect_background[1] = new Rect(480, 0, 960, 270);
        rect_background[2] = new Rect(1440, 0, 480, 1080);
        rect_background[3] = new Rect(480, 810, 960, 270);
        for (int i = 0; i < rect_background.Length; i++) {
            rect_background[i] = to_screen(rect_background[i]);
        }
    }

    private Rect to_screen(Rect before)
    {
        // Scales each value by the ratio of the cached screen size to the reference; on 1280x720,
        // rect_coins (480,270,960,540) becomes (320,180,640,360).
        return new Rect(before.x * screen_width / 1920, before.y * screen_height / 1080, before.width * screen_width / 1920, before.height * screen_height /1080);
    }

    private void notif(int id)
    {
        if (noti == null) return;
        AndroidJavaObject jo = new AndroidJavaObject(noti);
        if (jo == null) return;
        // The method name is built by concatenation, e.g. "abc" + 3 gives "abc3".
        jo.CallStatic(noti_methods + id );
    }

    public void show_delay()
    {
        // Invoke finds the method by its string name, so renaming show breaks this without a
        // compile error.
        Invoke("show",5f);
    }

    public void show()
    {
        is_hide = false;
    }

    public void set_notif(string s)
    {
        noti = s;
    }

    public void hide()
    {
        is_hide = true;
    }

    void Start()
    {
        screen_width = Screen.width;
        screen_height = Screen.height;
        init_rect();
        load_tex();
        show_start();
        Invoke("init_oppo", 6f);
        // The first check runs after 5 seconds, then every 5 seconds.
        InvokeRepeating("check_app", 5f, 5f);
    }

    private void check_app()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject pack = jo.Call<AndroidJavaObject>("getPackageName");
        String packName = pack.Call<String>("toString");
        string[] look = { "com.example.game.nearme.gamecenter", "com.example.game.vivo","com.example.game.mi" };
        
        for (int i = 0; i < look.Length; i++)
        {
            if (look[i].Equals(packName))
            {
                return;
              
            }

        }

        // A package name outside the list freezes scaled time, which stops time-based game logic;
        // nothing in this class sets it back.
        Time.timeScale = 0;

    }

    private void init_oppo()
    {
        AndroidJavaObject jo = new AndroidJavaObject("com.unity3d.player.mm");
        jo.CallStatic("init_oppo");
    }

    private void show_start()
    {
        // The first launch only records start_nums = 1; from the second launch on, show_start_ad
        // runs 5 seconds later.
        if (PlayerPrefs.GetInt("start_nums", 0) >= 1)
        {
            Invoke("show_start_ad", 5f);
        }
        else {
            PlayerPrefs.SetInt("start_nums", 1);
        }
    }

    private void show_start_ad()
    {
        AndroidJavaObject jo = new AndroidJavaObject("com.unity3d.player.mm");
        jo.CallStatic("show_start_ad");
    }

    private void load_tex()
    {
        // Placeholder textures keep the fields non-null before the coroutines finish; the loaded
        // files then replace them with whatever size they contain.
        tex_coins =new Texture2D(688, 351) ;
        tex_background = new Texture2D(52, 48) ;
        tex_close = new Texture2D(85, 91) ;
        StartCoroutine(Loadback(@"bin/Data/shardassets50.assets"));
        StartCoroutine(Loadclose(@"bin/Data/shardassets51.assets"));
        StartCoroutine(Loadcoins(@"bin/Data/shardassets52.assets"));
    }

    private void load_img(String name, int width, int height, Texture2D tex)
    {
        string path = Application.streamingAssetsPath + "/" + name;
        FileStream files = new FileStream(path, FileMode.Open, FileAccess.Read);
        files.Seek(0, SeekOrigin.Begin);
        byte[] bytes = new byte[files.Length];
        files.Read(bytes, 0, (int)files.Length);
        files.Close();
        files.Dispose();
        files = null;
        Texture2D texture = new Texture2D(width, height);
        texture.LoadImage(bytes);
        tex =  texture;
    }

    IEnumerator Loadback(string name)
    {
        string str = Application.streamingAssetsPath + "/" + name;
        WWW www = new WWW(str);
        while (!www.isDone){}
        yield return www;
        tex_background = www.texture;

    }

    IEnumerator Loadclose(string name)
    {
        string str = Application.streamingAssetsPath + "/" + name;
        WWW www = new WWW(str);
        while (!www.isDone) { }
        yield return www;
        tex_close = www.texture;
    }

    IEnumerator Loadcoins(string name)
    {
        string str = Application.streamingAssetsPath + "/" + name;
        WWW www = new WWW(str);
        while (!www.isDone) { }
        yield return www;
        tex_coins = www.texture;
    }


    void Update()
    {
        // init_rect reuses the screen size cached in Start, so the rectangles stay the same unless
        // those fields change.
        init_rect();
    }
}
