/*
 * Reads and writes a non-public instance field of an object by its exact field name, looking the
 * field up on the object's runtime type.
 */
using System;
using System.Reflection;
using DALLERO.Toollib;

namespace DALLERO.Toollib
{
    /// <summary>
    /// 反射实现类-获取类的私有成员并访问
    /// </summary>
    public class FReflector
    {
        private BindingFlags m_flag = 0;

        public FReflector(BindingFlags flag)
        {
            m_flag = flag;
        }

        /// <summary>
        /// 获取类的私有成员
        /// </summary>
        public FieldInfo GetPrivateMember(object obj, string name)
        {
            Type t = obj.GetType();
            // These flags match private fields declared on the runtime type itself but not private
            // fields of its base classes, and the name comparison is case-sensitive.
            foreach (FieldInfo field in t.GetFields(BindingFlags.GetField |
                                                    BindingFlags.NonPublic |
                                                    BindingFlags.Instance))
            {
                if (field.Name.Equals(name))
                    return field;
            }
            // A null here makes SetPrivateMemberValue do nothing and GetPrivateMemberValue return
            // null, so callers cannot tell a missing field from a field holding null.
            return null;
        }

        /// <summary>
        /// 设置类的私有成员的值
        /// </summary>
        public void SetPrivateMemberValue(object obj, string name, object value)
        {
            FieldInfo f = GetPrivateMember(obj, name);
            if (f != null)
                f.SetValue(obj, value);
        }

        /// <summary>
        /// 获取类的私有成员的值
        /// </summary>
        public object GetPrivateMemberValue(object obj, string name)
        {
            FieldInfo f = GetPrivateMember(obj, name);
            if (f != null)
                return f.GetValue(obj);
            return null;
        }
    }
}
