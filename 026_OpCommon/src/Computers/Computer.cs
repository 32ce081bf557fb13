using System;

namespace OpCommon.Computers
{
    /// <summary>
    /// A computer of a browsed domain, with its check mark in the selection dialog.
    /// </summary>
    [Serializable]
    public class Computer
    {
        public Computer(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>
        /// Checked in the selection dialog.
        /// </summary>
        public bool Selected { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
