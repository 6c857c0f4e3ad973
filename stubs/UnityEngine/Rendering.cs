// Stand-in for Unity's Animator, MeshRenderer, Material and Texture: Unity is the host and can't be
// had here; there is no renderer and no controller graph. Only what the game's scripts, the example
// and the tests call; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Play sets the state at once; the last trigger is kept so that it can be read.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public string state;
        public string lastTrigger;

        public void Play(string stateName) => state = stateName;
        public void SetTrigger(string name) => lastTrigger = name;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
    }

    public struct AnimatorStateInfo
    {
        readonly string state;

        public AnimatorStateInfo(string state)
        {
            this.state = state;
        }

        public bool IsName(string name) => name == state;
    }

    public class MeshRenderer : Component
    {
        public Material[] materials = new Material[0];
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public void SetTexture(string propertyName, Texture value) => properties[propertyName] = value;
        public void SetColor(string propertyName, Color value) => properties[propertyName] = value;
        public Texture GetTexture(string propertyName) => properties.TryGetValue(propertyName, out var value) ? (Texture)value : null;
        public Color GetColor(string propertyName) => properties.TryGetValue(propertyName, out var value) ? (Color)value : new Color();
    }

    public class Texture : Object
    {
    }
}
