// Stand-in for FairyGUI's display objects (GObject, GComponent, GProgressBar, GTextField, GImage, GLoader),
// GRoot, UIContentScaler, NTexture, EventContext and UpdateContext: FairyGUI is served by no registry.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public class GObject
    {
        public string name = "";
        public bool visible = true;
        public float width;
        public float height;

        public GProgressBar asProgress { get { return this as GProgressBar; } }
        public GTextField asTextField { get { return this as GTextField; } }
        public GImage asImage { get { return this as GImage; } }
    }

    public class GComponent : GObject
    {
        private readonly List<GObject> m_Children = new List<GObject>();

        /// <summary>
        /// Only appends to the list; FairyGUI's AddChild also makes this component the child's
        /// parent and returns the child.
        /// </summary>
        public void AddChild(GObject child)
        {
            m_Children.Add(child);
        }

        // The first direct child with that name, or null.
        public GObject GetChild(string name)
        {
            return m_Children.Find(c => c.name == name);
        }

        public void MakeFullScreen()
        {
            width = GRoot.inst.width;
            height = GRoot.inst.height;
        }
    }

    public class GProgressBar : GComponent
    {
        /// <summary>
        /// A plain field here, so setting it redraws nothing; in FairyGUI, value is a property that
        /// updates the bar.
        /// </summary>
        public double value;
        public double max = 100;
    }

    public class GTextField : GObject
    {
        public string text = "";
    }

    public class GImage : GObject
    {
    }

    public class GLoader : GObject
    {
        public NTexture texture;
    }

    public class GRoot : GComponent
    {
        private static GRoot s_Inst;

        static GRoot()
        {
            EngineHost.SceneCleared += () => s_Inst = null;
        }

        public static GRoot inst
        {
            get
            {
                if (s_Inst == null) s_Inst = new GRoot();
                return s_Inst;
            }
        }

        public float contentScaleFactor { get; private set; }
        public bool soundEnabled { get; private set; }

        private GRoot()
        {
            name = "GRoot";
            contentScaleFactor = 1f;
            soundEnabled = true;
            width = Screen.width;
            height = Screen.height;
        }

        // Scales the design resolution to the screen; GRoot's size is the screen in design units.
        public void SetContentScaleFactor(int designResolutionX, int designResolutionY, UIContentScaler.ScreenMatchMode screenMatchMode)
        {
            float sx = (float)Screen.width / designResolutionX, sy = (float)Screen.height / designResolutionY;
            if (screenMatchMode == UIContentScaler.ScreenMatchMode.MatchWidth) contentScaleFactor = sx;
            else if (screenMatchMode == UIContentScaler.ScreenMatchMode.MatchHeight) contentScaleFactor = sy;
            else contentScaleFactor = Mathf.Min(sx, sy);
            width = Screen.width / contentScaleFactor;
            height = Screen.height / contentScaleFactor;
        }

        public void EnableSound()
        {
            soundEnabled = true;
        }

        public void DisableSound()
        {
            soundEnabled = false;
        }
    }

    public class UIContentScaler
    {
        public enum ScreenMatchMode
        {
            MatchWidthOrHeight = 0,
            MatchWidth = 1,
            MatchHeight = 2
        }
    }

    public class NTexture
    {
        // One shared empty texture: 2x2 white.
        public static readonly NTexture Empty = new NTexture(new Texture2D(2, 2));

        public NTexture(Texture2D texture)
        {
            nativeTexture = texture;
        }

        public Texture2D nativeTexture { get; private set; }
        public int width { get { return nativeTexture.width; } }
    }

    public class EventContext
    {
    }

    public class UpdateContext
    {
    }
}
