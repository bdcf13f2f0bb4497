// Stand-in for CommonLang.Property.DescAttribute (the maker's utility library): a description for editors.
using System;

namespace CommonLang.Property
{
    /// <summary>Describes a class, field or enum member; Category groups it.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public partial class DescAttribute : Attribute
    {
        public string Desc { get; private set; }
        public string Category { get; private set; }

        public DescAttribute(string desc)
        {
            Desc = desc;
            Category = "";
        }

        public DescAttribute(string desc, string category)
        {
            Desc = desc;
            Category = category;
        }
    }
}
