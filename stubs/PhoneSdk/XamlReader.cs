// Stand-in for Silverlight's XAML parser (System.Windows.Markup): builds a component's element tree
// from its embedded XAML, registers x:Name, wires events to the component's methods and sets
// string and object properties. Layout and attached properties are ignored.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Linq;

namespace System.Windows.Markup
{
    public static class XamlReader
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        /// <summary>
        /// The root element of the XAML embedded in the assembly under that file name, or null.
        /// </summary>
        internal static XElement Read(Assembly assembly, string file)
        {
            using (Stream stream = assembly.GetManifestResourceStream(file))
            {
                return (stream == null) ? null : XDocument.Load(stream).Root;
            }
        }

        /// <summary>
        /// The root element is the component itself.
        /// </summary>
        internal static void Load(object component, XElement root)
        {
            FrameworkElement element = component as FrameworkElement;
            Fill(component, component, root, (element != null) ? element.Names : new Dictionary<string, object>());
        }

        private static void Fill(object component, object target, XElement element, Dictionary<string, object> names)
        {
            Type type = target.GetType();
            foreach (XAttribute attribute in element.Attributes())
            {
                if (attribute.Name == X + "Name")
                {
                    names[attribute.Value] = target;
                    if (target is FrameworkElement)
                    {
                        ((FrameworkElement)target).Name = attribute.Value;
                    }
                    continue;
                }
                if (attribute.Name.Namespace != XNamespace.None)
                {
                    continue;
                }
                EventInfo eventInfo = type.GetEvent(attribute.Name.LocalName);
                PropertyInfo property = type.GetProperty(attribute.Name.LocalName);
                if (eventInfo != null)
                {
                    MethodInfo handler = component.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    eventInfo.AddEventHandler(target, Delegate.CreateDelegate(eventInfo.EventHandlerType, component, handler));
                }
                else if ((property != null) && property.CanWrite &&
                    ((property.PropertyType == typeof(string)) || (property.PropertyType == typeof(object))))
                {
                    // Attribute text for properties of any other type, such as Width or
                    // Visibility, is dropped here, where Silverlight's parser would convert it to
                    // that type.
                    property.SetValue(target, attribute.Value);
                }
            }
            foreach (XElement child in element.Elements())
            {
                string name = child.Name.LocalName;
                if (name.Contains("."))
                {
                    // A property element: its children go into the property when it is a list.
                    PropertyInfo property = type.GetProperty(name.Substring(name.IndexOf('.') + 1));
                    IList list = (property != null) ? property.GetValue(target) as IList : null;
                    if (list != null)
                    {
                        foreach (XElement item in child.Elements())
                        {
                            list.Add(Create(component, item, names));
                        }
                    }
                    // A property element naming no list property, such as Button.Content, is
                    // dropped here, where Silverlight would set the property to its child.
                    continue;
                }
                object value = Create(component, child, names);
                PropertyInfo children = type.GetProperty("Children");
                if (children != null)
                {
                    ((IList)children.GetValue(target)).Add(value);
                }
                else
                {
                    type.GetProperty("Content").SetValue(target, value);
                }
            }
        }

        private static object Create(object component, XElement element, Dictionary<string, object> names)
        {
            object value = Activator.CreateInstance(ResolveType(element.Name));
            Fill(component, value, element, names);
            return value;
        }

        /// <summary>
        /// The default namespace is System.Windows.Controls; clr-namespace:NS is that namespace, in
        /// any loaded assembly.
        /// </summary>
        private static Type ResolveType(XName name)
        {
            string ns = name.NamespaceName;
            // Only System.Windows.Controls stands for the default namespace, so shapes such as
            // Rectangle, which Silverlight finds in System.Windows.Shapes, throw here.
            string fullName = (ns.StartsWith("clr-namespace:") ? ns.Substring("clr-namespace:".Length).Split(';')[0] : "System.Windows.Controls") + "." + name.LocalName;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(fullName);
                if (type != null)
                {
                    return type;
                }
            }
            throw new InvalidOperationException("Unknown element " + name);
        }
    }
}
