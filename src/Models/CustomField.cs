using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace Belvevel.Ops.Models
{
    /// <summary>
    /// A name/value pair, e.g. a placeholder of an e-mail template.
    /// </summary>
    public class CustomFieldBase
    {
        public string Name { get; set; }
        public virtual string Value { get; set; }
    }

    /// <summary>
    /// A field of a file or requisition. Value is text whatever the DataType ("Yes"/"No" for a
    /// check box); a drop-down keeps its choice in the IsSelected flags of KeyValues.
    /// </summary>
    public class CustomField : CustomFieldBase, ICustomField, INotifyPropertyChanged
    {
        string _value;

        public event PropertyChangedEventHandler PropertyChanged;

        public override string Value
        {
            get => _value;
            set
            {
                if (_value == value)
                    return;
                _value = value;
                OnPropertyChanged();
            }
        }

        public string Caption { get; set; }
        public DataType DataType { get; set; }
        public int Order { get; set; }
        public bool IsReadOnly { get; set; }
        public List<FieldKeyValue<string, string>> KeyValues { get; set; } = new List<FieldKeyValue<string, string>>();

        /// <summary>
        /// The selected option; setting it selects that option alone.
        /// </summary>
        [JsonIgnore]
        public FieldKeyValue<string, string> SelectedKeyValues
        {
            get => KeyValues?.FirstOrDefault(k => k.IsSelected);
            set
            {
                KeyValues?.ForEach(k => k.IsSelected = k == value);
                OnPropertyChanged();
            }
        }

        void OnPropertyChanged([CallerMemberName] string name = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    public class FieldKeyValue<K, V>
    {
        public K Key { get; set; }
        public V Value { get; set; }
        public bool IsSelected { get; set; }
    }
}
