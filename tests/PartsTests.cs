/*
 * Tests single game components in a bare scene instead of full levels. Scene sets a 480 x 320
 * screen and a main camera, Thing places named objects with 40 x 40 colliders, and TouchAt fakes
 * touches by projecting each object's world position to the screen, so a touch lands in the middle
 * of its collider. The cases cover TouchCheck's name, tag and pack lookups, bomb blasts, screen
 * fitting, the FPS counter, ObjectSaver's XML round trip, timed audio shots and animation event
 * handlers. Each test first calls Engine.Reset and then builds only the objects it needs.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

public class PartsTests
{
    /// <summary>An empty scene with the camera of a 480 x 320 screen, orthographic size 200.</summary>
    static void Scene()
    {
        Engine.Reset();
        Screen.width = 480;
        Screen.height = 320;
        GameObject camera = new GameObject("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>().orthographicSize = 200;
    }

    static GameObject Thing(string name, float x, float y, string tag = "Untagged")
    {
        GameObject thing = new GameObject(name);
        thing.transform.position = new Vector3(x, y, 0);
        thing.tag = tag;
        thing.AddComponent<Collider>().size = new Vector3(40, 40, 1);
        return thing;
    }

    static void TouchAt(params GameObject[] things)
    {
        // Replaces Input.touches with one touch per object; Camera.main must already exist, so
        // Scene is called first.
        Input.touches = things.Select(t => { Vector3 p = Camera.main.WorldToScreenPoint(t.transform.position); return new Touch { position = new Vector2(p.x, p.y) }; }).ToArray();
    }

    static BoxScript Box(string name, float x, float y, string tag)
    {
        // The two effect transforms are what the box copies when it explodes, which is why the
        // tests look for BoxEffect(Clone) and BombEffect(Clone).
        BoxScript box = Thing(name, x, y, tag).AddComponent<BoxScript>();
        box.explosionBox = new GameObject("BoxEffect").transform;
        box.explosionBomb = new GameObject("BombEffect").transform;
        return box;
    }

    [Fact]
    public void TouchByNameHitsOnlyThatObject()
    {
        Scene();
        GameObject button = Thing("Button", 100, 50), other = Thing("Other", -100, -50);
        TouchCheck check = new TouchCheck();
        // With no touches set yet, nothing can be hit.
        Assert.False(check.touch("Button"));
        TouchAt(button);
        Assert.True(check.touch("Button", "name"));
        TouchAt(other);
        Assert.False(check.touch("Button", "name"));
    }

    [Fact]
    public void TouchByTagExplodesBoxesAndBombs()
    {
        Scene();
        TouchCheck check = new TouchCheck();
        BoxScript box = Box("Box", 0, 0, "Box");
        TouchAt(box.gameObject);
        Assert.True(check.touch("Box", "tag"));
        // A destroyed UnityEngine object converts to false, so this checks that the touched box
        // was destroyed.
        Assert.False(box.gameObject);
        Assert.Equal(new Vector3(0, 0, 0), GameObject.Find("BoxEffect(Clone)").transform.position);

        BoxScript bomb = Box("Bomb", 100, 0, "BoxBomb");
        // Near is 100 units to the right of the bomb and Far is 230 units above it; only Near must
        // be pushed, straight along +x.
        Rigidbody near = Thing("Near", 200, 0).AddComponent<Rigidbody>(), far = Thing("Far", 100, 230).AddComponent<Rigidbody>();
        // Background and BoxLargeBack sit within 100 units of the bomb but must keep zero
        // velocity.
        Rigidbody background = Thing("Background", 100, 100).AddComponent<Rigidbody>(), back = Thing("BoxLargeBack", 50, 0).AddComponent<Rigidbody>();
        TouchAt(bomb.gameObject);
        Assert.True(check.touch("BoxBomb", "tag"));
        Assert.True(near.velocity.x > 0 && near.velocity.y == 0);
        Assert.Equal(new Vector3(), far.velocity);
        Assert.Equal(new Vector3(), background.velocity);
        Assert.Equal(new Vector3(), back.velocity);
        Assert.False(bomb.gameObject);
        Assert.Equal(new Vector3(100, 0, 0), GameObject.Find("BombEffect(Clone)").transform.position);

        GameObject iron = Thing("Iron", -100, 0, "Iron");
        TouchAt(iron);
        // An object tagged Iron still counts as a hit when checking BoxIron, but it is not
        // destroyed.
        Assert.True(check.touch("BoxIron", "tag"));
        Assert.True(iron);
    }

    [Fact]
    public void TouchPackGivesThePackNumber()
    {
        Scene();
        // The pack number is read from the name of the touched object's parent, so touching an
        // Icon under PackageButton3 gives 3, while SettingsButton4 does not match the prefix and
        // gives 0, as does no touch.
        GameObject pack = new GameObject("PackageButton3"), other = new GameObject("SettingsButton4");
        GameObject inPack = Thing("Icon", 0, 0), inOther = Thing("Icon", 100, 0);
        inPack.transform.parent = pack.transform;
        inOther.transform.parent = other.transform;
        TouchCheck check = new TouchCheck();
        Assert.Equal(0, check.touchPack("PackageButton"));
        TouchAt(inPack);
        Assert.Equal(3, check.touchPack("PackageButton"));
        TouchAt(inOther);
        Assert.Equal(0, check.touchPack("PackageButton"));
    }

    [Fact]
    public void BackgroundAndCameraFitTheScreen()
    {
        // Each row is a screen width, height and the orthographic size the camera must get; the
        // background sprite must always be sized to the longer side by the shorter one, portrait
        // 320 x 480 included.
        foreach ((int width, int height, int size) in new[] { (800, 480, 191), (1024, 600, 187), (854, 480, 180), (480, 320, 200), (320, 480, 200), (1000, 500, 200) })
        {
            Scene();
            Screen.width = width;
            Screen.height = height;
            Camera.main.gameObject.AddComponent<ScreenResize>();
            GameObject background = new GameObject("Background");
            exSprite sprite = background.AddComponent<exSprite>();
            background.AddComponent<BackgroundScale>();
            // One 0.02 second frame gives ScreenResize and BackgroundScale a chance to run before
            // the checks.
            Engine.Frame(0.02f);
            Assert.Equal(size, Camera.main.orthographicSize);
            Assert.Equal((System.Math.Max(width, height), System.Math.Min(width, height)), ((int)sprite.width, (int)sprite.height));
        }
    }

    [Fact]
    public void FPSCounterReportsTheFrameRateWhateverTheTimeScale()
    {
        Engine.Reset();
        Time.timeScale = 4;
        FPSCounter counter = new FPSCounter();
        IEnumerator frames = counter.Update();
        // The first MoveNext runs the coroutine up to its first yield before any frame has passed.
        frames.MoveNext();
        for (int i = 0; i < 16; i++)
        {
            Engine.Frame(0.02f);
            frames.MoveNext();
        }
        // Sixteen 0.02 second frames at time scale 4 must still read 50 frames a second (1 /
        // 0.02), so the time scale must not inflate the count.
        Assert.Equal(50f, counter.current, 3);
    }

    [Fact]
    public void ObjectSaverKeepsTypeColourPositionAndName()
    {
        Engine.Reset();
        Play.NewFolder();
        GameObject cube = new GameObject("Crate");
        cube.AddComponent<MeshRenderer>().material.color = new Color(0.5f, 0.25f, 1, 1);
        cube.transform.position = new Vector3(1, 2, 3);
        XMLSaver<ObjectSaver>.Save(new ObjectSaver(cube, PrimitiveType.Cube), "object.xml");
        ObjectSaver loaded = XMLSaver<ObjectSaver>.Load("object.xml");
        Assert.Equal((PrimitiveType.Cube, new Color(0.5f, 0.25f, 1, 1), new Vector3(1, 2, 3), "Crate"), (loaded.GetObjectType(), loaded.color, loaded.position, loaded.objectName));
        // Capsule, Cylinder and Sphere round-trip as themselves, but a Plane comes back as a
        // Sphere.
        foreach (PrimitiveType type in new[] { PrimitiveType.Capsule, PrimitiveType.Cylinder, PrimitiveType.Sphere, PrimitiveType.Plane })
            Assert.Equal(type == PrimitiveType.Plane ? PrimitiveType.Sphere : type, new ObjectSaver(cube, type).GetObjectType());
    }

    [Fact]
    public void AudioShotPlaysAndGoesAfterTheScaledClipLength()
    {
        Engine.Reset();
        Time.timeScale = 4;
        AudioClip clip = new AudioClip { name = "Boom", length = 0.5f };
        AudioSource source = new GameplayInterface().PlayAudioAtPoint(clip, 1.5f);
        Assert.Equal((true, clip, 1.5f), (source.isPlaying, source.clip, source.pitch));
        for (int i = 0; i < 24; i++)
            Engine.Frame(0.02f);
        Assert.NotNull(GameObject.Find("Audio Shot"));
        Engine.Frame(0.02f);
        Engine.Frame(0.02f);
        Assert.Null(GameObject.Find("Audio Shot"));
    }

    [Fact]
    public void AnimationEventsPlayClipsAndShowEffects()
    {
        Engine.Reset();
        GameObject character = new GameObject("Character");
        exSpriteAnimation animation = character.AddComponent<exSpriteAnimation>();
        GameObject player = new GameObject("Player");
        player.AddComponent<Player>().character = character.AddComponent<exSprite>();
        // SendMessage reaches Player's PlaySpriteAnim, which must start the named clip on the
        // animation beside its character sprite.
        player.SendMessage("PlaySpriteAnim", "Jump");
        Assert.True(animation.IsPlaying("Jump"));

        GameObject effect = new GameObject("Effect");
        ParticleEmitter emitter = effect.AddComponent<ParticleEmitter>();
        effect.AddComponent<SpAnimEventHandle>().fx = emitter;
        // ShowEffect must emit exactly one particle from the handler's emitter.
        effect.SendMessage("ShowEffect");
        Assert.Equal(1, emitter.particleCount);
    }
}
