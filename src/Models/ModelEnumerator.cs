/*
 * Exposes a model as name/value pairs by reflection. Each key joins the type name and the property
 * name with a dot, and each value is read from the wrapped model when the pairs are enumerated, so
 * later changes to the model show up. Subclasses override GetEnumerator to add entries beyond the
 * simple properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Belvevel.Ops.Models
{
    public class ModelEnumerator<T> : IEnumerable<KeyValuePair<string, object>>
    {
        private readonly T _enumeratorModel;

        public ModelEnumerator(T model)
        {
            // The model may be null; every key is then still produced, each with a null value.
            this._enumeratorModel = model;
        }

        public virtual IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            IList<KeyValuePair<string, object>> simpleProperties;
            simpleProperties = this.GetModelSimplePropertyKeyValues();
            if (simpleProperties != null)
            {
                foreach (var item in simpleProperties)
                {
                    yield return item;
                }
            }
        }

        protected T EnumeratorModel
        {
            get { return this._enumeratorModel; }
        }

        /// <summary>
        /// Both interface implementations call the virtual GetEnumerator, so a subclass override is
        /// used however the object is enumerated.
        /// </summary>
        IEnumerator<KeyValuePair<string, object>> IEnumerable<KeyValuePair<string, object>>.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public IList<KeyValuePair<string, object>> GetModelSimplePropertyKeyValues()
        {
            List<PropertyInfo> simpleProperties;
            List<KeyValuePair<string, object>> keyValues;

            // Matching is by the type's short name, so int, bool and nullable decimals (named
            // Nullable`1) are skipped, as are collections such as LineItems. Inherited public
            // properties are included.
            simpleProperties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(prop => (
                    prop.PropertyType.Name == "String"
                    || prop.PropertyType.Name == "Decimal"
                    || prop.PropertyType.Name == "DateTime"
                    || prop.PropertyType.Name == "Byte[]"
                    )
                    && prop.CanRead)
                .ToList();

            keyValues = new List<KeyValuePair<string, object>>();
            foreach (PropertyInfo prop in simpleProperties)
            {
                keyValues.Add(new KeyValuePair<string, object>($"{typeof(T).Name}.{prop.Name}",
                    this.EnumeratorModel != null ? prop.GetValue(this.EnumeratorModel) : null));
            }

            return keyValues;
        }
    }
}
