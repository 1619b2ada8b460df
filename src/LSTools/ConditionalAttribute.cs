using System;
using UnityEngine;

namespace LSTools
{
    /// <summary>
    /// Inspector hint: the field is shown only while the named bool field is true.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ConditionalAttribute : PropertyAttribute
    {
        public ConditionalAttribute(string fieldName)
        {
        }
    }
}
