// Stand-in for RimWorld: the game's loading of a mod folder (its assemblies, ThingDefs and keyed strings),
// its def database and its translation of keyed strings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Verse
{
    public static class DefDatabase<T> where T : Def
    {
        private static readonly Dictionary<string, T> defs = new Dictionary<string, T>();

        public static void Add(T def) => defs[def.defName] = def;

        /// <summary>
        /// An unknown name throws KeyNotFoundException here; RimWorld's GetNamed logs an error and
        /// returns null instead.
        /// </summary>
        public static T GetNamed(string defName) => defs[defName];
    }

    public static class Translator
    {
        internal static readonly Dictionary<string, string> keyed = new Dictionary<string, string>();

        public static string Translate(this string key, params object[] args) => string.Format(keyed[key], args);
    }

    public static class LoadedModManager
    {
        public static void LoadMod(string folder)
        {
            foreach (string dll in Directory.GetFiles(Path.Combine(folder, "Assemblies"), "*.dll"))
            {
                Assembly.LoadFrom(dll);
            }
            foreach (string file in Directory.GetFiles(Path.Combine(folder, "Languages", "English", "Keyed"), "*.xml"))
            {
                foreach (XElement element in XDocument.Load(file).Root.Elements())
                {
                    Translator.keyed[element.Name.LocalName] = element.Value;
                }
            }
            foreach (string file in Directory.GetFiles(Path.Combine(folder, "Defs"), "*.xml", SearchOption.AllDirectories))
            {
                foreach (XElement element in XDocument.Load(file).Root.Elements("ThingDef"))
                {
                    ThingDef def = (ThingDef)Activator.CreateInstance(GetTypeInAnyAssembly((string)element.Attribute("Class")));
                    foreach (XElement field in element.Elements())
                    {
                        FieldInfo info = def.GetType().GetField(field.Name.LocalName);
                        info.SetValue(def, info.FieldType == typeof(Type) ? GetTypeInAnyAssembly(field.Value) : Convert.ChangeType(field.Value, info.FieldType, CultureInfo.InvariantCulture));
                    }
                    DefDatabase<ThingDef>.Add(def);
                }
            }
        }

        private static Type GetTypeInAnyAssembly(string name) => AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).First(t => t != null);
    }
}
