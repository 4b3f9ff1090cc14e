// Runs the frames of the loaded scene as the Unity player would, with the input of the commands:
// tap X Y, swipe X1 Y1 X2 Y2, key NAME, wait SECONDS; and prints what the cameras show.
using System;
using System.Linq;
using System.Text;
using UnityEngine;

public class Host
{
    /// <summary>
    /// Each Frame moves the engine on by one thirtieth of a second, so Wait(1f) runs about 30
    /// frames and a tap takes two.
    /// </summary>
    public const float frameTime = 1f / 30f;
    /// <summary>
    /// Chooses whether Press feeds touches or the mouse fields of Input.
    /// </summary>
    private readonly bool android;

    public Host(bool android)
    {
        this.android = android;
    }

    // Loads the main scene and runs its first frames.
    public static Host Start(bool android)
    {
        MainScene.Load(android);
        Host host = new Host(android);
        // Runs about 30 frames so that Awake, Start and the opening moves have happened before the
        // first screen is printed.
        host.Wait(1f);
        return host;
    }

    public void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A word that does not parse counts as 0, so "tap a 5" taps at 0,5; the count of numbers
        // lets each command check its own arguments.
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, out float n) ? n : 0f).ToArray();
        if (words.Length == 0) return;
        if (words[0] == "tap" && numbers.Length == 2) Tap(numbers[0], numbers[1]);
        else if (words[0] == "swipe" && numbers.Length == 4) Swipe(numbers[0], numbers[1], numbers[2], numbers[3]);
        else if (words[0] == "key" && words.Length == 2 && Enum.TryParse(words[1], true, out KeyCode key)) Key(key);
        else if (words[0] == "wait" && numbers.Length == 1) Wait(numbers[0]);
        else Console.WriteLine("commands: tap X Y | swipe X1 Y1 X2 Y2 | key NAME | wait SECONDS | quit");
    }

    public void Wait(float seconds)
    {
        // The 1e-4 margin keeps rounding in the summed frame times from adding an extra frame; a
        // wait of 0 or less runs no frames.
        for (float t = 0f; t < seconds - 1e-4f; t += frameTime) Frame();
    }

    public void Key(KeyCode key)
    {
        // The key is down only for the frame that follows, because Frame clears Input straight
        // after.
        Input.keysDown.Add(key);
        Frame();
    }

    public void Tap(float x, float y)
    {
        // Began and Ended arrive in separate frames, so the game sees a press in one frame and a
        // release in the next.
        Press(new Vector2(x, y), TouchPhase.Began);
        Press(new Vector2(x, y), TouchPhase.Ended);
    }

    // press, move over 0.3 s, release
    public void Swipe(float x1, float y1, float x2, float y2)
    {
        Press(new Vector2(x1, y1), TouchPhase.Began);
        // The finger moves in nine steps of i/9 of the way, so swipe 0 0 90 0 passes x = 10, 20,
        // up to 90; with Began and Ended that makes 11 frames.
        for (int i = 1; i <= 9; i++)
            Press(new Vector2(x1 + (x2 - x1) * i / 9f, y1 + (y2 - y1) * i / 9f), TouchPhase.Moved);
        Press(new Vector2(x2, y2), TouchPhase.Ended);
    }

    // A touch on a phone, the mouse in the editor.
    private void Press(Vector2 position, TouchPhase phase)
    {
        if (android)
        {
            Input.touches.Add(new Touch { fingerId = 0, position = position, phase = phase });
        }
        else
        {
            Input.mousePosition = position;
            // Down holds only on the Began frame, Held on Began and Moved, and Up only on Ended.
            Input.mouseDown = phase == TouchPhase.Began;
            Input.mouseHeld = phase != TouchPhase.Ended;
            Input.mouseUp = phase == TouchPhase.Ended;
        }
        Frame();
    }

    private void Frame()
    {
        Engine.Frame(frameTime);
        // Input is set before Engine.Frame and cleared after it, so each Press or Key reaches just
        // one frame.
        Input.Clear();
    }

    // The pixel where a camera shows the object.
    public static Vector3 PixelOf(GameObject go)
    {
        // The HUD camera stands at x 1000, so objects beyond x 500 are taken as HUD and everything
        // else goes through the main camera.
        Camera camera = go.transform.position.x > 500 ? HudManager.instance.hudCamera : Camera.main;
        return camera.WorldToScreenPoint(go.transform.position);
    }

    public void TapOn(Component c)
    {
        Vector3 pixel = PixelOf(c.gameObject);
        Tap(pixel.x, pixel.y);
    }

    public static string Screen()
    {
        StringBuilder screen = new StringBuilder("time " + Time.time.ToString("0.0") + "\n");
        foreach (Camera camera in new[] { Camera.main, HudManager.instance.hudCamera })
        {
            screen.Append(camera.name + ":\n");
            foreach (GameObject go in GameObject.FindAll().Where(o => o.activeInHierarchy))
            {
                Vector3 pixel = camera.WorldToScreenPoint(go.transform.position);
                // Only objects with a sprite, text, button or LWF sprite are listed; cameras and
                // managers are left out.
                bool shown = go.GetComponent<SpriteRenderer>() != null || go.GetComponent<SpriteText>() != null || go.GetComponent<tk2dButton>() != null || go.GetComponent<LWFSprite>() != null;
                // Pixels outside 0 to width or 0 to height are off that camera's view, so a HUD
                // object is not listed again under the main camera.
                if (!shown || pixel.x < 0 || pixel.x > UnityEngine.Screen.width || pixel.y < 0 || pixel.y > UnityEngine.Screen.height) continue;
                screen.Append("  " + go.name + " at " + (int)pixel.x + "," + (int)pixel.y);
                SpriteText text = go.GetComponent<SpriteText>();
                if (text != null) screen.Append(" \"" + text.Text + "\"");
                if (go.GetComponent<tk2dButton>() != null) screen.Append(" [button]");
                LWFSprite sprite = go.GetComponent<LWFSprite>();
                if (sprite != null && sprite.isPlaying) screen.Append(" playing " + ClipName(sprite) + " frame " + sprite.currentFrame);
                screen.Append("\n");
            }
        }
        return screen.ToString();
    }

    private static string ClipName(LWFSprite sprite)
    {
        // The wolf sprites give their current animation; any other LWF sprite prints its clip as
        // start+count.
        if (sprite is WolfLWFSprite wolf) return wolf.currentAnimation.ToString();
        if (sprite is WolfPackLWFSprite pack) return pack.currentAnimation.ToString();
        return "clip " + sprite.clipStart + "+" + sprite.clipCount;
    }
}
