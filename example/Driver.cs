/*
 * Turns text command lines into simulated input spread over Host frames, and writes a text
 * snapshot of the scene. Execute splits a line and sends it to Swipe, Touch, Tap, a held key or a
 * plain wait. The touch paths go through SetTouch, which writes the shared static Input.touches
 * and Input.mousePosition, and each path clears the touches again before returning. Print builds
 * one string from the game state, the visible canvas tree walked by PrintUI, the music, the player
 * and every zombie.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part for a player: turns the commands into touches, taps and keys over
/// frames, and prints what the screen shows.
/// </summary>
public class Driver
{
    public MainScene scene;
    public TextWriter output;

    public Driver(MainScene scene, TextWriter output)
    {
        this.scene = scene;
        this.output = output;
    }

    /// <summary>Runs one command line to its end; false (and nothing changed) when it is not understood.</summary>
    public bool Execute(string line)
    {
        // Splitting on spaces and tabs with empty entries removed, so "  tap  QuitButton  2 "
        // gives ["tap", "QuitButton", "2"]; a blank line gives no words and counts as understood.
        string[] w = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return true;
        // A missing argument throws IndexOutOfRangeException, a bad number FormatException, and an
        // unknown key name ArgumentException; like an unknown verb falling out of the switch, all
        // three end at the message below.
        try
        {
            switch (w[0])
            {
                case "swipe":
                    Swipe(Number(w[1]), Number(w[2]), Number(w[3]));
                    return true;
                case "touch":
                    Touch(Number(w[1]), Number(w[2]), Number(w[3]));
                    return true;
                case "tap":
                    return Tap(w[1], w.Length > 2 ? int.Parse(w[2]) : 1);
                case "key":
                    // ignoreCase is true, so the key name matches in any letter case. The key
                    // stays held for the given seconds, and one frame after its removal lets code
                    // see the release.
                    KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true);
                    Input.keys.Add(key);
                    Host.Run(Number(w[2]));
                    Input.keys.Remove(key);
                    Host.Frame();
                    return true;
                case "wait":
                    Host.Run(Number(w[1]));
                    return true;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
        }
        output.WriteLine("unknown command: " + line.Trim());
        return false;
    }

    static float Number(string s)
    {
        // InvariantCulture, so "0.5" parses the same whatever the machine's locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>A finger down at (x1, mid-height), moving, and up at (x2, mid-height) seconds later.</summary>
    void Swipe(float x1, float x2, float seconds)
    {
        // Seconds become a frame count rounded to the nearest frame and never below 1; the loop
        // runs frames + 1 times: Began, Moved, Ended. With frames = 2, x1 = 100 and x2 = 300 the
        // finger reports 100, 200, 300. A zero duration still gives one Began and one Ended.
        int frames = Math.Max(1, (int)Math.Round(seconds / Host.frameTime));
        for (int i = 0; i <= frames; i++)
        {
            TouchPhase phase = i == 0 ? TouchPhase.Began : i == frames ? TouchPhase.Ended : TouchPhase.Moved;
            SetTouch(x1 + (x2 - x1) * i / frames, Screen.height * 0.5f, phase);
            Host.Frame();
        }
        // One more frame with no touches, so code polling Input.touches sees the finger gone.
        Input.touches.Clear();
        Host.Frame();
    }

    void Touch(float x, float y, float seconds)
    {
        int frames = Math.Max(1, (int)Math.Round(seconds / Host.frameTime));
        for (int i = 0; i <= frames; i++)
        {
            SetTouch(x, y, i == 0 ? TouchPhase.Began : i == frames ? TouchPhase.Ended : TouchPhase.Stationary);
            Host.Frame();
        }
        Input.touches.Clear();
        Host.Frame();
    }

    static void SetTouch(float x, float y, TouchPhase phase)
    {
        // One finger only: the list is replaced, and the mouse position mirrors it for code that
        // reads the mouse.
        Input.touches.Clear();
        Input.touches.Add(new UnityEngine.Touch { position = new Vector2(x, y), phase = phase });
        Input.mousePosition = new Vector3(x, y, 0f);
    }

    /// <summary>
    /// Presses the n-th active, shown button or toggle of that name (a copy's "(Clone)" aside) as a
    /// finger would, then lets the UI's animations run.
    /// </summary>
    bool Tap(string name, int n)
    {
        foreach (Selectable s in UnityEngine.Object.FindObjectsOfType<Selectable>())
        {
            // Short-circuiting means the decrement runs only for on-screen objects with the right
            // name. With n = 2, the first match leaves n at 1 and is skipped; the second reaches 0
            // and is pressed. An n of 0 or less presses the first match.
            if (s.gameObject.name.Replace("(Clone)", string.Empty) != name || !OnScreen(s.transform) || --n > 0)
                continue;
            Vector3 at = s.transform.position;
            SetTouch(at.x, at.y, TouchPhase.Began);
            Host.Frame();
            SetTouch(at.x, at.y, TouchPhase.Ended);
            Host.Frame();
            Input.touches.Clear();
            // The two touch frames do not click anything by themselves. The press is delivered
            // here, through onClick for a Button or OnPointerClick for a Toggle, and only if the
            // control is still active and interactable. A disabled match still returns true.
            if (s.isActiveAndEnabled && s.interactable)
            {
                if (s is Button)
                    ((Button)s).onClick.Invoke();
                else if (s is Toggle)
                    ((Toggle)s).OnPointerClick(new PointerEventData(EventSystem.current));
            }
            // Half a second of frames lets tweens the click started move forward before the next
            // Print.
            Host.Run(0.5f);
            return true;
        }
        output.WriteLine("no active button " + name);
        return false;
    }

    /// <summary>The game state, every shown text and picture by depth, the sound, and the world.</summary>
    public void Print()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("== " + CommonDefine.CurrentGameState + " ==");
        PrintUI(scene.canvas, 0, sb);
        MusicManager music = MusicManager.instance;
        sb.AppendFormat(CultureInfo.InvariantCulture, "Music: {0}  Spin sound pitch: {1:0.00}\n",
            music.bgAudioSource.isPlaying ? music.bgAudioSource.clip.name : "-", music.spinSoundAudio.pitch);
        Player p = scene.player;
        sb.AppendFormat(CultureInfo.InvariantCulture, "Player at ({0:0.0}, {1:0.0})  spin {2:0}  model {3}\n",
            p.transform.position.x, p.transform.position.z, p.currentSpinSpeed, p.model != null ? p.model.name : "-");
        foreach (Zombie z in UnityEngine.Object.FindObjectsOfType<Zombie>())
            sb.AppendFormat(CultureInfo.InvariantCulture, "Zombie at ({0:0.0}, {1:0.0})  health {2:0.#}\n", z.transform.position.x, z.transform.position.z, z.currentHealth);
        output.Write(sb.ToString());
    }

    /// <summary>Whether the centre of a UI object is on the screen and it is not scaled to nothing.</summary>
    static bool OnScreen(Transform t)
    {
        // lossyScale includes every parent's scale, so a control under a zero-scaled parent counts
        // as off screen; the screen edges count as on.
        Vector3 at = t.position;
        Vector3 scale = t.lossyScale;
        return scale.x != 0f && scale.y != 0f && at.x >= 0f && at.x <= Screen.width && at.y >= 0f && at.y <= Screen.height;
    }

    static void PrintUI(Transform t, int depth, StringBuilder sb)
    {
        // Returning here also skips every child, so a hidden or zero-scaled panel drops its whole
        // subtree from the printout.
        if (!t.gameObject.activeSelf || t.localScale.x == 0f || t.localScale.y == 0f)
            return;
        string shown = null;
        Text text = t.GetComponent<Text>();
        Image image = t.GetComponent<Image>();
        RawImage raw = t.GetComponent<RawImage>();
        // The first match wins: enabled text, then an image with a sprite, then a raw image with a
        // texture. A fillAmount of 0.25 prints "[name 25%]"; a full image prints only the sprite
        // name.
        if (text != null && text.enabled)
            shown = text.text.Replace("\n", " / ");
        else if (image != null && image.sprite != null)
            shown = "[" + image.sprite.name + (image.fillAmount < 1f ? string.Format(CultureInfo.InvariantCulture, " {0:0%}", image.fillAmount) : string.Empty) + "]";
        else if (raw != null && raw.texture != null)
            shown = "[picture]";
        if (shown != null && OnScreen(t))
            sb.Append(' ', depth * 2).Append(t.gameObject.name.Replace("(Clone)", string.Empty).Split(" TAG:")[0]).Append(": ").AppendLine(shown);
        for (int i = 0; i < t.childCount; i++)
            PrintUI(t.GetChild(i), depth + 1, sb);
    }
}
