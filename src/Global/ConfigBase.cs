/*
 * Finds config classes by reflection. Each nested type in namespace Global.Config of this assembly
 * becomes a ConfigField named Outer.Inner and is kept when that name starts with the prefix.
 * GetProperty then reads one of its public static fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Global
{
    /// <summary>Lists the nested classes of Global.Config, e.g. "Units.Rocky".</summary>
    public class ConfigBase
    {
        public static List<ConfigField> GetConfigFields(string _prefix)
        {
            return typeof(ConfigBase).Assembly.GetTypes()
                .Where(_t => _t.Namespace == "Global.Config" && _t.IsNested)
                .Select(_t => new ConfigField(_t.DeclaringType.Name + "." + _t.Name, _t))
                .Where(_f => _f.name.StartsWith(_prefix))
                .ToList();
        }
    }

    /// <summary>One config class; its static fields are its properties.</summary>
    public class ConfigField
    {
        public string name;
        public Type type;

        public ConfigField(string _name, Type _type)
        {
            name = _name;
            type = _type;
        }

        public T GetProperty<T>(string _name)
        {
            // Static fields are read with a null target; an unknown name makes GetField return
            // null, so GetValue throws.
            return (T)type.GetField(_name, BindingFlags.Public | BindingFlags.Static).GetValue(null);
        }
    }
}
