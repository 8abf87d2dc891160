using System;
using System.Windows.Forms;

namespace xEmr
{
    public static class Extensions
    {
        /// <summary>
        /// Runs the action on the control's UI thread. Invoke blocks until it has run; with wait
        /// false the action is only posted there (BeginInvoke). A null control is ignored.
        /// </summary>
        public static void InvokeIfRequired<T>(this T c, Action<T> act, bool wait = true) where T : Control
        {
            if (c == null) return;
            if (c.InvokeRequired)
            {
                if (wait) c.Invoke(new Action(() => act(c)));
                else c.BeginInvoke(new Action(() => act(c)));
            }
            else
            {
                act(c);
            }
        }

        /// <summary>
        /// Field-by-field compare of public properties by their ToString text, with surrounding
        /// spaces trimmed. A null property counts the same as an empty string, and either object
        /// being null returns false.
        /// </summary>
        public static bool Compare<T>(T Object1, T object2)
        {
            //Get the type of the object
            Type type = typeof(T);

            if (Object1 == null || object2 == null)
                return false;

            //Loop through each properties inside class and get values for the property from both the objects and compare
            foreach (System.Reflection.PropertyInfo property in type.GetProperties())
            {
                // ExtensionData is left out, so data added on by a serializer never makes two
                // objects differ.
                if (property.Name != "ExtensionData")
                {
                    string Object1Value = string.Empty;
                    string Object2Value = string.Empty;
                    if (type.GetProperty(property.Name).GetValue(Object1, null) != null)
                        Object1Value = type.GetProperty(property.Name).GetValue(Object1, null).ToString();
                    if (type.GetProperty(property.Name).GetValue(object2, null) != null)
                        Object2Value = type.GetProperty(property.Name).GetValue(object2, null).ToString();

                    if (Object1Value.Trim() != Object2Value.Trim())
                        return false;
                }
            }

            return true;
        }
    }
}
