/*
 * Gives SQLite-stored settings classes a primary key and change notification. Property setters
 * call Set, which stores a value and raises PropertyChanged only when the value differs.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using SQLite;

namespace SharedProjectQuamemex.CustomTypes
{
    /// <summary>
    /// A single-row settings table (see ConfigRepositoryBase) that bindings can watch.
    /// </summary>
    public abstract class ConfigBase : INotifyPropertyChanged
    {
        [PrimaryKey]
        public int Id { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Returns true only when the value changed; CallerMemberName fills in the calling
        /// property's name, so setters pass nothing.
        /// </summary>
        protected bool Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        public void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void AddPropertyChanged(string propertyName, PropertyChangedEventHandler handler)
        {
            // Each call adds its own wrapper to PropertyChanged: handler runs only for events
            // naming propertyName, and registering twice runs it twice.
            PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == propertyName)
                {
                    handler(sender, args);
                }
            };
        }
    }
}
