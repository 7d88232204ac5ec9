// Stand-in for the ex2D sprite plug-in: only the members that the game's scripts call. Nothing is
// drawn; an animation is a clip name and a frame, and a clip plays for its length in game seconds.
using System.Collections.Generic;
using UnityEngine;

public class exSprite : MonoBehaviour
{
    public float width;
    public float height;
    public Vector2 offset;
    public exSpriteAnimation spanim { get { return GetComponent<exSpriteAnimation>(); } }
}

public class exSpriteAnimation : MonoBehaviour
{
    /// <summary>Clip lengths in game seconds, set by the scene; a clip not listed lasts 1 s.</summary>
    public Dictionary<string, float> lengths = new Dictionary<string, float>();
    public string current;
    public int frame;
    float end;

    public void Play(string name)
    {
        float length;
        current = name;
        frame = 0;
        end = Time.time + (lengths.TryGetValue(name, out length) ? length : 1);
    }

    public bool IsPlaying(string name) { return current == name && Time.time < end; }

    /// <summary>Shows that frame, stopped.</summary>
    public void SetFrame(string name, int frame)
    {
        current = name;
        this.frame = frame;
        end = Time.time;
    }
}

public class exSpriteFont : MonoBehaviour
{
    public string text;
}

public class exLayerXY : MonoBehaviour
{
    public int layer;
    public float depth;

    public void SetLayer(int layer, float depth)
    {
        this.layer = layer;
        this.depth = depth;
    }
}
