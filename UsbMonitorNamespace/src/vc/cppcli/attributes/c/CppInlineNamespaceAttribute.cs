/*
 * Assembly-level attribute that may be applied repeatedly; its constructor discards the string, so
 * it stores nothing.
 */
using System;
using System.Runtime.CompilerServices;
using UsbMonitorNamespace;

namespace vc.cppcli.attributes.c
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : Attribute
    {
        public CppInlineNamespaceAttribute(string A_0) { }
    }
}
