// Stand-in for Unity's Sprite, Material, SpriteRenderer, SpriteMask, TrailRenderer and sorting layers (UnityEngine
// is not available here), written from the game's calls: plain holders of what the code sets; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        private Sprite()
        {
        }
    }

    public class Material : Object
    {
        private ValueTable _properties = new ValueTable();
        private Renderer _owner;

        private Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            _properties = source._properties.Copy();
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset("_MainTex"); }
            set { SetTextureOffset("_MainTex", value); }
        }

        public void SetFloat(string name, float value)
        {
            _properties.Set(name, value);
        }

        public float GetFloat(string name)
        {
            return _properties.Get<float>(name);
        }

        public void SetColor(string name, Color value)
        {
            _properties.Set(name, value);
        }

        public Color GetColor(string name)
        {
            return _properties.Get<Color>(name);
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            _properties.Set(name, value);
        }

        public Vector2 GetTextureOffset(string name)
        {
            return _properties.Get<Vector2>(name);
        }

        // Renderer.material: the renderer's own copy, made on first access, named "<name> (Instance)".
        internal static Material InstanceFor(Material m, Renderer r)
        {
            if (m == null || ReferenceEquals(m._owner, r)) return m;
            Material copy = new Material(m);
            copy.name = m.name + " (Instance)";
            copy._owner = r;
            return copy;
        }
    }

    // Sorting layers by name; "Default" is 0, others get the next id when first named.
    public static class SortingLayer
    {
        private static readonly List<string> _names = new List<string> { "Default" };

        public static int NameToID(string name)
        {
            int i = _names.IndexOf(name);
            if (i < 0)
            {
                _names.Add(name);
                i = _names.Count - 1;
            }
            return i;
        }

        public static string IDToName(int id)
        {
            return id >= 0 && id < _names.Count ? _names[id] : null;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class SpriteMask : Renderer
    {
        public Sprite sprite;
        public bool isCustomRangeActive;
        public int frontSortingLayerID;
        public int frontSortingOrder;
        public int backSortingLayerID;
        public int backSortingOrder;
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;

        // There are no trail points to clear.
        public void Clear()
        {
        }
    }
}
