/*
 * Marks a class as a settings asset and gives it a display name, a help description and a sort
 * order. Each settings class in this code passes order -100.
 */
using UnityEngine;

namespace VelveRix
{
	/// <summary>
    /// Settingsに使用するCustomAttribute
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class SettingsAttribute : System.Attribute
    {
        public string name = string.Empty;
        public string description = string.Empty;
        public int order = 0;
        
        public SettingsAttribute(string name, string description = "", int order = 0)
		{
			this.name = name;
			this.description = description;
			this.order = order;
		}
    }
}
