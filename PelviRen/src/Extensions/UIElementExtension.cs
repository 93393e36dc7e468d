using Xamarin.Forms;

namespace PelviRen.Extensions
{
    /// <summary>
    /// Accessibility settings applied from the code-behind of pages and cells.
    /// </summary>
    public static class UIElementExtension
    {
        /// <summary>
        /// Puts the element in the accessibility tree (or takes it out) and sets the name and help
        /// text read by the screen reader; an empty name or help text leaves the current one.
        /// </summary>
        public static void SetAutomationProperty(this Element parent, Element element, bool enabledValue = true, string nameValue = null, string helpTextValue = null)
        {
            AutomationProperties.SetIsInAccessibleTree(element, enabledValue);

            if (!string.IsNullOrEmpty(nameValue))
                AutomationProperties.SetName(element, nameValue);

            if (!string.IsNullOrEmpty(helpTextValue))
                AutomationProperties.SetHelpText(element, helpTextValue);
        }

        /// <summary>
        /// Same as above, under the argument names some pages use.
        /// </summary>
        public static void SetAutomationProperty(this Page parent, Element element, bool availableForTest, string fixingDescription, string fixingLabel)
        {
            SetAutomationProperty((Element)parent, element, availableForTest, fixingDescription, fixingLabel);
        }
    }
}
