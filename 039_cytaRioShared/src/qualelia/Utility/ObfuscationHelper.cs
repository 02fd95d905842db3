using System;
using System.Reflection;

namespace qualelia.Utility
{
    /// <summary>Collection of obfuscation helper functions</summary>
    public static class ObfuscationHelper
    {

        /// <summary>
        /// Does a property have obfuscation attribute?. Only use this function to query the existance of the Obfuscation attribute.
        /// If you need a more detailled specification use the original GetCustomAttribute. This function has been specially 
        /// optimized (otherwise it leads to different results in debug and release builds).
        /// </summary>
        /// <param name="type">The type which contains the property.</param>
        /// <param name="propName">The property name.</param>
        /// <returns></returns>
        public static bool DoesPropertyHaveObfuscatedAttribute(Type type, string propName)
        {
            // If the property is not found, the answer is true, so an unknown name is treated as
            // marked.
            var another = type.GetProperty(propName);
            if (another == null)
                return true; //play safe: if property not found, treat it as having the attribute

            // Checks in order: the property, its declaring type, the base types, then the
            // interfaces. The first attribute found ends the search with true.
            if (another.GetCustomAttribute<System.Reflection.ObfuscationAttribute>() != null)
                return true;

            //check if the type itself has obfuscation attribute
            if (type.GetCustomAttribute<System.Reflection.ObfuscationAttribute>() != null)
                return true;

            //check if this function's base types are obfuscated
            if (FindObfuscationAttributeInBaseType(type, propName))
                return true;

            //check if this function's interfaces are obfuscated
            if (FindObfuscationAttributeInInterfaces(type, propName))
                return true;

            return false;
        }

        //if this function is not obfuscated, search down into its base types
        private static bool FindObfuscationAttributeInBaseType(Type type, string propName)
        {
            // The walk stops at the first base type that lacks the property. An attribute on a
            // type further up, past that gap, is never seen.
            for (Type baseType = type.BaseType; baseType != null; baseType = baseType.BaseType)
            {
                var another = baseType.GetProperty(propName);
                if (another == null)
                    break; //no result found, don't check further down
                if (another.GetCustomAttribute<System.Reflection.ObfuscationAttribute>() != null)
                    return true;
                if (baseType.GetCustomAttribute<System.Reflection.ObfuscationAttribute>() != null)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Only interfaces that declare a property with this name count. Either the attribute on
        /// that interface property or the attribute on the interface type itself is enough.
        /// </summary>
        private static bool FindObfuscationAttributeInInterfaces(Type type, string propName)
        {
            foreach (var intfType in type.GetInterfaces())
            {
                var another = intfType.GetProperty(propName);
                if (another != null)
                {
                    if (another.GetCustomAttribute<System.Reflection.ObfuscationAttribute>() != null)
                        return true;
                    if (intfType.GetCustomAttribute<System.Reflection.ObfuscationAttribute>() != null)
                        return true;
                }
            }
            return false;
        }

    }
}
