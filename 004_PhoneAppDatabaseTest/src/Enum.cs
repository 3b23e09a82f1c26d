namespace PhoneAppDatabaseTest
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// T cannot be constrained to Enum in C#, so the check at run time takes its place.
    /// </summary>
    public class Enum<T>
    {
        /// <summary>
        /// Generic Enum utility method
        /// Calling Enum&lt;MyEnum&gt;.GetNames() to retrieve a list of the enum types as strings
        /// </summary>
        public static IEnumerable<string> GetNames()
        {
            Type t = typeof(T);

            if (!t.IsEnum)
                throw new ArgumentException("Type '" + t.Name + "' is not an enum");

            // Literal public static fields are exactly the enum members, in declaration order.
            // ToList takes the snapshot now, so the result can be enumerated more than once.
            return t.GetFields(BindingFlags.Static | BindingFlags.Public)
                .Where(field => field.IsLiteral)
                .Select(field => field.Name)
                .ToList();
        }
    }
}
