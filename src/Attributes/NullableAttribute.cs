/*
 * Attribute holding one name, set by its constructor and readable only inside this assembly.
 */
using System;
using System.Runtime.CompilerServices;

namespace Resto.Front.Api.NonfiscalInvoicesPrintingPlugin.Attributes
{
    internal class NullableAttribute : Attribute
    {
        public NullableAttribute(string name)
        {
            Name = name;
        }

        internal string Name { get; private set; }
    }
}
