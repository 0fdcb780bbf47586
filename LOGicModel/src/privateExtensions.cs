using System;
using System.Threading;
using System.Reflection;

/// <summary>
/// a private class used internally for miscellaneous stuff
/// </summary>
internal static class privateExtensions
{
    /// <summary>
    /// Lower-cases first because ToTitleCase leaves all-caps words unchanged, so "UNITED STATES"
    /// becomes "United States".
    /// </summary>
    public static string? Proper(this string? str)
    {
        if (str == null)
            return str;
        return Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(str.ToLower());
    }

    /// <summary>
    /// From
    ///     https://stackoverflow.com/questions/129389/how-do-you-do-a-deep-copy-of-an-object-in-net-generic-method
    ///     The method is entirely internal, works great for my purposes and saves having to tediously clone every property
    /// </summary>
    /// <param name="objSource"></param>
    /// <returns></returns>
    public static object CloneObject(this Object objSource)
    {
        //Get the type of source object and create a new instance of that type
        Type typeSource = objSource.GetType();
        // Needs a public parameterless constructor on every type reached, or CreateInstance
        // throws.
        object objTarget = Activator.CreateInstance(typeSource)!;

        //Get all the properties of source object type
        PropertyInfo[] propertyInfo = typeSource.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

        //Assign all source property to taget object 's properties
        foreach (PropertyInfo property in propertyInfo)
        {
            //Check whether property can be written to
            if (property.CanWrite)
            {
                //check whether property type is value type, enum or string type
                if (property.PropertyType.IsValueType || property.PropertyType.IsEnum || property.PropertyType.Equals(typeof(System.String)))
                {
                    // Value types and strings are copied by assignment; strings are immutable, so
                    // sharing them is harmless.
                    property.SetValue(objTarget, property.GetValue(objSource, null), null);
                }
                //else property type is object/complex types, so need to recursively call this method until the end of the tree is reached
                else
                {
                    // A property that refers back to an ancestor object recurses without end.
                    object objPropertyValue = property.GetValue(objSource, null)!;
                    if (objPropertyValue == null)
                    {
                        property.SetValue(objTarget, null, null);
                    }
                    else
                    {
                        property.SetValue(objTarget, objPropertyValue.CloneObject(), null);
                    }
                }
            }
        }
        return objTarget;
    }
}
