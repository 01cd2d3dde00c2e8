// Stand-in for FairyGUI's UIPackage and UIPanel: FairyGUI is served by no registry. A package file is the
// stand-in's own plain JSON {"name", "components": {"<component>": [{"name", "type", "children"}]}}.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using UnityEngine;

namespace FairyGUI
{
    public class UIPackage
    {
        private static readonly Dictionary<string, UIPackage> s_Packages = new Dictionary<string, UIPackage>();
        private readonly Dictionary<string, JsonElement> m_Components = new Dictionary<string, JsonElement>();

        static UIPackage()
        {
            // Every added package is dropped here whenever EngineHost.SceneCleared fires; FairyGUI
            // keeps a package until RemovePackage or RemoveAllPackages is called.
            EngineHost.SceneCleared += () => s_Packages.Clear();
        }

        public string name { get; private set; }

        public static UIPackage AddPackage(AssetBundle bundle)
        {
            return AddPackage(bundle, bundle);
        }

        // The resource bundle holds the package's art, which nothing draws here.
        public static UIPackage AddPackage(AssetBundle desc, AssetBundle res)
        {
            if (desc == null)
            {
                throw new ArgumentNullException("desc", "UIPackage.AddPackage: no package data (the AssetBundle is null)");
            }
            UIPackage pkg = new UIPackage();
            using (JsonDocument doc = JsonDocument.Parse(Encoding.UTF8.GetString(desc.bytes)))
            {
                pkg.name = doc.RootElement.GetProperty("name").GetString();
                JsonElement components;
                if (doc.RootElement.TryGetProperty("components", out components))
                {
                    foreach (JsonProperty c in components.EnumerateObject())
                    {
                        pkg.m_Components[c.Name] = c.Value.Clone();
                    }
                }
            }
            s_Packages[pkg.name] = pkg;
            return pkg;
        }

        public static UIPackage GetByName(string name)
        {
            UIPackage pkg;
            return name != null && s_Packages.TryGetValue(name, out pkg) ? pkg : null;
        }

        // A new GComponent built from the component's description; null when the package or component is unknown.
        public static GObject CreateObject(string pkgName, string resName)
        {
            UIPackage pkg = GetByName(pkgName);
            JsonElement children;
            // An unknown package or component gives null here without any log line; FairyGUI also
            // logs a warning when a resource is not found.
            if (pkg == null || resName == null || !pkg.m_Components.TryGetValue(resName, out children)) return null;
            GComponent com = new GComponent();
            com.name = resName;
            AddChildren(com, children);
            return com;
        }

        private static void AddChildren(GComponent parent, JsonElement children)
        {
            foreach (JsonElement node in children.EnumerateArray())
            {
                JsonElement value;
                string type = node.TryGetProperty("type", out value) ? value.GetString() : "component";
                GObject obj;
                switch (type)
                {
                    case "progress": obj = new GProgressBar(); break;
                    case "text": obj = new GTextField(); break;
                    case "image": obj = new GImage(); break;
                    default: obj = new GComponent(); break;
                }
                obj.name = node.TryGetProperty("name", out value) ? value.GetString() : "";
                if (obj is GComponent && node.TryGetProperty("children", out value)) AddChildren((GComponent)obj, value);
                parent.AddChild(obj);
            }
        }
    }

    public class UIPanel : MonoBehaviour
    {
        public string packageName;
        public string componentName;
        public int sortingOrder;
        private GComponent m_UI;

        // Made from the package on first use, then kept.
        public GComponent ui
        {
            get
            {
                if (m_UI == null) m_UI = UIPackage.CreateObject(packageName, componentName) as GComponent;
                return m_UI;
            }
        }

        /// <summary>
        /// The apply argument is ignored and nothing is re-sorted here; in FairyGUI a true apply
        /// puts the new order into effect at once.
        /// </summary>
        public void SetSortingOrder(int value, bool apply)
        {
            sortingOrder = value;
        }
    }
}
