/*
 * Checks single game components one at a time on the test engine. Every test first calls
 * TestEngine.Fresh and builds the objects it needs with Make or new GameObject. It wires their
 * public fields by hand, feeds input through the static Input fields, and moves time on with
 * Host.Frame (one frame) or Host.Run (a span of seconds) before asserting on positions, texts and
 * pool contents. Mouse ties one input sample to one frame. TopUnderCamera and Round give the Spin
 * tests a camera looking down and points on a drag circle.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Answers IsActive from its public flag and appends every TextureComplete call in arrival order,
/// so a test can count deliveries and read each url and texture. Setting active to false stands for
/// a receiver that should be passed over.
/// </summary>
public class TextureReceiver : IDownTexture
{
    public bool active = true;
    public List<KeyValuePair<string, Texture2D>> got = new List<KeyValuePair<string, Texture2D>>();

    public bool IsActive()
    {
        return active;
    }

    public void TextureComplete(string url, Texture2D texture)
    {
        got.Add(new KeyValuePair<string, Texture2D>(url, texture));
    }
}

public class ComponentTests
{
    /// <summary>
    /// Exposes the inherited stat fields of BasePlayer as one array. Stats builds a new array on
    /// each read, in the order the role test compares against, so it shows the values at that
    /// moment.
    /// </summary>
    class RoleProbe : BasePlayer
    {
        public float[] Stats => new[] { maxSpinSpeed, moveSpeed, goldBonusRate, attackValue, damageRadius, damageMaxInterval, damageCurrentInterval, restance };
    }

    static T Make<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    /// <summary>
    /// One input sample: sets the pointer position and the left button state, then runs exactly one
    /// frame so components see that sample. A call with down false after calls with true is a
    /// release at that point.
    /// </summary>
    static void Mouse(Vector3 pos, bool down)
    {
        Input.mousePosition = pos;
        Input.mouseButtons[0] = down;
        Host.Frame();
    }

    [Fact]
    public void AiTurnsToNextWayPointThenWalksThereAndPingPongs()
    {
        TestEngine.Fresh();
        // Two waypoints on the x axis: p0 at the origin, where the zombie also starts, and p1 two
        // units along +x.
        WayPoint[] points = { Make<WayPoint>("p0"), Make<WayPoint>("p1") };
        points[1].transform.position = new Vector3(2f, 0f, 0f);
        GameObject go = new GameObject("zombie");
        Animation anim = go.AddComponent<Animation>();
        AI ai = go.AddComponent<AI>();
        ai.autoWayPoints = points;
        ai.toRotate = new GameObject("aim");
        for (int i = 0; i < 10; i++)
            Host.Frame();
        Assert.Equal(Vector3.zero, go.transform.position);
        // Ten frames are only enough to start turning. The zombie has not moved, its yaw lies
        // between 0 and the 90° that faces p1, and no clip plays yet.
        Assert.InRange(go.transform.eulerAngles.y, 10f, 89f);
        Assert.Null(anim.playing);
        Host.Run(1.2f);
        // After 1.2 s more it faces +x (yaw 90°), is under way and plays walk01.
        Assert.InRange(go.transform.eulerAngles.y, 89f, 91f);
        Assert.InRange(go.transform.position.x, 0.3f, 1.9f);
        Assert.Equal("walk01", anim.playing);
        Host.Run(2.6f);
        // After 2.6 s more it has passed p1 and is heading back toward p0, facing -x (yaw 270°).
        Assert.InRange(go.transform.eulerAngles.y, 269f, 271f);
        Assert.InRange(go.transform.position.x, 0.3f, 1.7f);
        float min = 1f;
        for (int i = 0; i < 180; i++)
        {
            Host.Frame();
            min = Mathf.Min(min, go.transform.position.x);
        }
        // The lowest x over these frames being within 0.01 of 0 shows it reached p0 before turning
        // to walk to p1 again.
        Assert.InRange(min, 0f, 0.01f);
        Assert.InRange(go.transform.eulerAngles.y, 89f, 91f);
        Assert.InRange(go.transform.position.x, 0.3f, 1.9f);
    }

    [Fact]
    public void CameraFollowEasesTowardTargetPlusOffset()
    {
        TestEngine.Fresh();
        CameraFollowTest follow = Make<CameraFollowTest>("camera");
        follow.character = new GameObject("hero").transform;
        follow.character.position = new Vector3(10f, 0f, 0f);
        follow.posDifference = new Vector3(0f, 5f, -10f);
        // goal is the character position plus posDifference: (10,0,0) + (0,5,-10). The camera
        // starts at the origin, so its first distance is goal.magnitude. One frame must cover part
        // of it but not all of it.
        Vector3 goal = new Vector3(10f, 5f, -10f);
        Host.Frame();
        float left = Vector3.Distance(follow.transform.position, goal);
        Assert.InRange(left, goal.magnitude * 0.5f, goal.magnitude - 0.001f);
        Host.Run(5f);
        Assert.True(Vector3.Distance(follow.transform.position, goal) < 0.01f);
        follow.character.position = new Vector3(0f, 0f, 20f);
        Host.Run(5f);
        // Moving the character re-targets the camera to (0,0,20) + (0,5,-10) = (0,5,10).
        Assert.True(Vector3.Distance(follow.transform.position, new Vector3(0f, 5f, 10f)) < 0.01f);
    }

    [Fact]
    public void ShakeSetsSpinTapsAddUpTo2000AndTrailsPitchAndTextFollow()
    {
        TestEngine.Fresh();
        MusicManager music = Make<MusicManager>("music");
        music.spinSoundAudio = music.gameObject.AddComponent<AudioSource>();
        music.bgAudioSource = music.gameObject.AddComponent<AudioSource>();
        music.openAudioSource = music.gameObject.AddComponent<AudioSource>();
        ShakeSpin shake = Make<ShakeSpin>("top");
        shake.text = Make<Text>("speed");
        shake.testtext = Make<Text>("debug");
        shake.spinEffect = new GameObject("effect").transform;
        TrailRenderer[] trails = { Make<TrailRenderer>("trail0"), Make<TrailRenderer>("trail1") };
        foreach (TrailRenderer t in trails)
            t.transform.SetParent(shake.spinEffect);
        // A reading with upward y leaves the speed text empty. The downward reading on the next
        // frame sets the speed to 1000.
        Input.acceleration = new Vector3(0f, 1.5f, 0f);
        Host.Frame();
        Assert.Equal(string.Empty, shake.text.text);
        Input.acceleration = new Vector3(0f, -0.5f, 0f);
        Host.Frame();
        Assert.Equal("当前速度:1000", shake.text.text);
        Assert.Equal(1f, music.spinSoundAudio.pitch, 3);
        Assert.All(trails, t => { Assert.Equal(0.06f, t.time, 3); Assert.Equal(0.25f, t.endWidth, 3); });
        shake.OnClick();
        Host.Frame();
        // One tap takes 1000 to 1499, not 1500, and three more stop at 2000 instead of adding up
        // past it.
        Assert.Equal("当前速度:1499", shake.text.text);
        for (int i = 0; i < 3; i++)
            shake.OnClick();
        Host.Frame();
        Assert.Equal("当前速度:2000", shake.text.text);
        // Pitch follows speed / 1000 at both checks (1 at 1000, 2 at 2000). Doubling the speed
        // halves the trail time (0.06 to 0.03) and doubles the end width (0.25 to 0.5).
        Assert.Equal(2f, music.spinSoundAudio.pitch, 3);
        Assert.All(trails, t => { Assert.Equal(0.03f, t.time, 3); Assert.Equal(0.5f, t.endWidth, 3); });
        Assert.NotEqual(0f, shake.transform.eulerAngles.y);
    }

    /// <summary>A Spin top at the origin under a camera looking straight down.</summary>
    static Spin TopUnderCamera(out Camera cam)
    {
        cam = Make<Camera>("camera");
        // Camera.main finds a camera by the MainCamera tag.
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0f, 10f, 0f);
        // Pitched 90° about x, it looks straight down -y from 10 units up, so screen right is
        // world +x and screen up is world +z.
        cam.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        Spin spin = Make<Spin>("top");
        spin.radius = 200f;
        spin.maxSpeed = 300f;
        return spin;
    }

    /// <summary>The screen point at angle a (degrees) on a 100 px circle round the screen centre.</summary>
    static Vector3 Round(float a)
    {
        return new Vector3(360f + 100f * Mathf.Cos(a * Mathf.Deg2Rad), 640f + 100f * Mathf.Sin(a * Mathf.Deg2Rad), 0f);
    }

    [Fact]
    public void CircleDragSpinsTopInDragDirectionAndReleaseOnCubeWalksUntilEnemyNear()
    {
        TestEngine.Fresh();
        Camera cam;
        Spin spin = TopUnderCamera(out cam);
        Transform cube = Make<SphereCollider>("Cube").transform;
        cube.position = new Vector3(0f, 0f, 5f);
        GameObject enemy = Make<SphereCollider>("zombie").gameObject;
        enemy.tag = "Enemy";
        enemy.transform.position = new Vector3(0f, 0f, 3f);
        // Drags from 0° to 150° in 30° steps with the button held, counter-clockwise on screen.
        // These six samples reach maxSpeed 300.
        for (int a = 0; a <= 150; a += 30)
            Mouse(Round(a), true);
        Assert.Equal(300f, spin.spinSpeed);
        float yaw = spin.transform.eulerAngles.y;
        for (int i = 0; i < 10; i++)
            Mouse(Round(150), false);
        // Released, the top keeps turning for ten frames, by 20° to 60° of negative yaw. From this
        // camera a counter-clockwise drag on screen turns +x toward +z, which is a negative turn
        // about y.
        Assert.InRange(Mathf.DeltaAngle(yaw, spin.transform.eulerAngles.y), -60f, -20f);
        // A new drag turns the top by the drag itself again.
        yaw = spin.transform.eulerAngles.y;
        // From 150° back to 60° is a clockwise drag of 90°, which gives about +90° of yaw.
        for (int a = 150; a >= 60; a -= 30)
            Mouse(Round(a), true);
        Assert.InRange(Mathf.DeltaAngle(yaw, spin.transform.eulerAngles.y), 80f, 100f);
        yaw = spin.transform.eulerAngles.y;
        for (int i = 0; i < 10; i++)
            Mouse(Round(60), false);
        Assert.InRange(Mathf.DeltaAngle(yaw, spin.transform.eulerAngles.y), 20f, 60f);
        // None of the dragging or coasting has moved the top from the origin.
        Assert.Equal(Vector3.zero, spin.transform.position);
        Vector3 onCube = cam.WorldToScreenPoint(cube.position);
        // A tap on the cube, pressed then released on the same point, sends the top toward it.
        Mouse(onCube, true);
        Mouse(onCube, false);
        Host.Run(3f);
        // After 3 s it has stopped near z = 1, about two units short of the enemy at z = 3.
        Assert.InRange(spin.transform.position.z, 0.95f, 1.05f);
        enemy.SetActive(false);
        Host.Run(5f);
        // With the enemy inactive, it goes on toward the cube at z = 5 along the line x = 0.
        Assert.InRange(spin.transform.position.z, 4.4f, 5f);
        Assert.Equal(0f, spin.transform.position.x, 3);
        // The top now appears more than 200 px above the screen centre, so the drag circle is
        // moved by the same shift to stay around it.
        Vector3 shift = cam.WorldToScreenPoint(spin.transform.position) - new Vector3(360f, 640f, 0f);
        Assert.True(shift.y > 200f);
        // A sample without a press sets the start point first.
        Mouse(Round(360) + shift, false);
        for (int a = 330; a >= 0; a -= 30)
        {
            Mouse(Round(a) + shift, true);
            // Every sample of this clockwise drag, from 330° down to 0°, keeps direction at 1.
            Assert.Equal(1, spin.direction);
        }
    }

    [Fact]
    public void CircleDragReleasedOutsideTheAreaLetsTheSpinRunDown()
    {
        TestEngine.Fresh();
        Spin spin = TopUnderCamera(out _);
        for (int a = 0; a <= 90; a += 30)
            Mouse(Round(a), true);
        // The pointer then moves to a point 300 px above the centre and is released there.
        Mouse(new Vector3(360f, 940f, 0f), true);
        Mouse(new Vector3(360f, 940f, 0f), false);
        for (int i = 0; i < 400; i++)
            Host.Frame();
        float yaw = spin.transform.eulerAngles.y;
        Host.Frame();
        // After 400 frames the spin has run down, and one more frame leaves the yaw exactly
        // unchanged.
        Assert.Equal(yaw, spin.transform.eulerAngles.y);
    }

    [Fact]
    public void RotateTestTurnsAboutZ()
    {
        TestEngine.Fresh();
        RotateTest rotor = Make<RotateTest>("rotor");
        rotor.rotateSpeed = 90f;
        Host.Run(1f);
        // 90°/s for one second gives 90° about z, to one decimal place.
        Assert.Equal(90f, rotor.transform.eulerAngles.z, 1);
    }

    [Fact]
    public void AlertTipShowsTextForThreeSecondsThenHides()
    {
        TestEngine.Fresh();
        GameObject go = new GameObject("alert");
        // The object starts inactive, so Init itself must show it.
        go.SetActive(false);
        AlertTip tip = go.AddComponent<AlertTip>();
        tip.alert = Make<Text>("label");
        tip.Init("+200 coins");
        Host.Run(2.9f);
        Assert.True(go.activeSelf);
        Assert.Equal("+200 coins", tip.alert.text);
        // Still shown at 2.9 s and hidden with its text cleared at 3.1 s.
        Host.Run(0.2f);
        Assert.False(go.activeSelf);
        Assert.Equal(string.Empty, tip.alert.text);
    }

    [Fact]
    public void TempControlHidesItsThreeButtonsAtStart()
    {
        TestEngine.Fresh();
        TempControl control = Make<TempControl>("debug");
        GameObject[] buttons = { new GameObject("spin"), new GameObject("add"), new GameObject("remove") };
        control.spinButton = buttons[0];
        control.addMonsterButton = buttons[1];
        control.removeMonsterButton = buttons[2];
        Host.Frame();
        Assert.All(buttons, b => Assert.False(b.activeSelf));
    }

    [Fact]
    public void GradientColoursMeshFromBottomColourToTopColour()
    {
        TestEngine.Fresh();
        Gradient gradient = Make<Gradient>("label");
        // Vertices at y 0, 50 and -50, all with a colour that the effect must overwrite.
        List<UIVertex> mesh = new[] { 0f, 50f, -50f }.Select(y => new UIVertex { position = new Vector3(0f, y, 0f), color = new Color32(9, 9, 9, 9) }).ToList();
        // mesh is handed to VertexHelper and read back afterwards, so the effect's output lands in
        // this list.
        gradient.ModifyMesh(new VertexHelper(mesh));
        Assert.Equal(3, mesh.Count);
        // The top vertex (50) becomes white, the bottom one (-50) black, and the middle one
        // halfway, a red of 127 or 128 depending on rounding.
        Assert.InRange(mesh[0].color.r, (byte)127, (byte)128);
        Assert.Equal(new Color32(255, 255, 255, 255), mesh[1].color);
        Assert.Equal(new Color32(0, 0, 0, 255), mesh[2].color);
    }

    [Fact]
    public void BloodEffectReturnsToPoolAfterDurationTime()
    {
        TestEngine.Fresh();
        GameObject prefab = new GameObject("Blood");
        // The prefab is registered under Effect/Blood, the path from which the pool item loads its
        // one instance.
        Host.RegisterAsset("Effect/Blood", prefab);
        prefab.AddComponent<BloodEffect>();
        UResourceManager.AddPoolItem(new UResourceItem("Effect", "Blood", "Effect/Blood", 1));
        UResourceManager.StartLoad(null, null);
        // One frame lets the load finish before the spawn.
        Host.Frame();
        GameObject blood = UResourceManager.Spawn("Effect", "Blood");
        Host.Run(1.9f);
        Assert.True(blood.activeSelf);
        Assert.Contains(blood, UResourceManager.GetSpawnedObjects());
        // Between 1.9 s and 2.1 s the effect deactivates itself and leaves the spawned list. The
        // next Spawn hands back the same object, so it went back to the pool.
        Host.Run(0.2f);
        Assert.False(blood.activeSelf);
        Assert.Empty(UResourceManager.GetSpawnedObjects());
        Assert.Same(blood, UResourceManager.Spawn("Effect", "Blood"));
    }

    [Fact]
    public void BasePlayerReadsItsRoleStatsFromRoleConfig()
    {
        TestEngine.Fresh();
        Make<RoleManager>("roles");
        // UserID 1 selects the role whose stats are expected below.
        UserDefine.UserID = 1;
        RoleProbe player = Make<RoleProbe>("player");
        Host.Frame();
        Assert.Equal(new[] { 1500f, 1f, 2f, 15f, 1.5f, 0.5f, 0.5f, 0.5f }, player.Stats);
    }

    [Fact]
    public void PoolLoadsDeclaredCountsOverFramesAndSpawnsPrefabsDynamically()
    {
        TestEngine.Fresh();
        GameObject zombie = new GameObject("Zombie");
        Host.RegisterAsset("Zombie", zombie);
        GameObject holder = new GameObject("pool");
        holder.SetActive(false);
        UResourcePool pool = holder.AddComponent<UResourcePool>();
        // At most two instances per frame, so 5 zombies load as 2, 4 and 5 over three frames.
        pool.maxCountPerFrame = 2;
        pool.AddInspectorPoolItem(new UResourceItem("Enemy", "Zombie", zombie, 5));
        holder.SetActive(true);
        List<float> progress = new List<float>();
        bool over = false;
        UResourceManager.StartLoad(p => progress.Add(p), () => over = true);
        List<int> pooled = new List<int>();
        for (int i = 0; i < 4; i++)
        {
            Host.Frame();
            pooled.Add(UResourceManager.Trans.childCount);
            Assert.Equal(i == 3, over);
        }
        Assert.Equal(new[] { 2, 4, 5, 5 }, pooled);
        // Progress matches the count loaded before each frame (0/5, 2/5, 4/5), then 1 together
        // with the finish callback on the fourth frame.
        Assert.Equal(new[] { 0f, 0.4f, 0.8f, 1f }, progress);
        GameObject coin = new GameObject("Coin");
        Host.RegisterAsset("Coin", coin);
        // Coin is not a pool item. Spawn on the prefab creates an instance on demand at the given
        // position.
        GameObject first = coin.Spawn(new Vector3(1f, 2f, 3f));
        Assert.True(first.activeInHierarchy);
        Assert.Equal(new Vector3(1f, 2f, 3f), first.transform.position);
        // While first is active, a second Spawn makes a new object.
        Assert.NotSame(first, coin.Spawn(Vector3.zero));
        first.Recycle();
        Assert.False(first.activeSelf);
        // Once recycled, first is reused.
        Assert.Same(first, coin.Spawn(Vector3.zero));
        // The on-demand coins are reached under group Spawn and name Coin, and that group grows:
        // first, the second coin and this one make three spawned objects.
        GameObject grown = UResourceManager.Spawn("Spawn", "Coin");
        Assert.Equal(3, UResourceManager.GetSpawnedObjects().Length);
        grown.Recycle();
        Assert.DoesNotContain(grown, UResourceManager.GetSpawnedObjects());
    }

    [Fact]
    public void UStringBuilderClearsAndBuildsTextFromStringsNumbersAndFormats()
    {
        TestEngine.Fresh();
        UStringBuilder sb = new UStringBuilder(32);
        sb.Append("coins:");
        sb.Append(305);
        Assert.Equal("coins:305", sb.ToString());
        sb.Clear();
        sb.AppendFormat("{0}/{1}", 7, 9);
        // Clear empties the builder, so only the formatted text remains.
        Assert.Equal("7/9", sb.ToString());
        Text text = Make<Text>("label");
        // SetText writes the builder's current text into the Text component.
        sb.SetText(ref text);
        Assert.Equal("7/9", text.text);
    }

    [Fact]
    public void ImageUtilFindsSpritesByNameAtlasAndPrefix()
    {
        TestEngine.Fresh();
        // Lookup by name gives null for an unknown sprite. Lookup by atlas gives null, not an
        // empty list, for an unknown atlas.
        Assert.Equal("coin", ImageUtil.GetSprite("coin").name);
        Assert.Null(ImageUtil.GetSprite("no_such_sprite"));
        List<Sprite> atlas = ImageUtil.GetSpritesAt("UI");
        Assert.Equal(28, atlas.Count);
        Assert.Contains(atlas, s => s.name == "needle");
        Assert.Null(ImageUtil.GetSpritesAt("Other"));
        // The combo_ prefix matches exactly the ten sprites combo_0 to combo_9, compared after
        // sorting by name.
        Assert.Equal(Enumerable.Range(0, 10).Select(i => "combo_" + i), ImageUtil.GetSpriteWithPrefix("combo_").Select(s => s.name).OrderBy(n => n));
        Image image = Make<Image>("icon");
        image.SetSprite("finger");
        Assert.Equal("finger", image.sprite.name);
    }
}
