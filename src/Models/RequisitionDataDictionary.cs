using System.Collections.Generic;
using Belvevel.Ops.Extensions;

namespace Belvevel.Ops.Models
{
    /// <summary>
    /// Flattens a requisition, its client and its creator into template keys such as
    /// "Requisition.Number", "Client.Signature" and "User.Signature".
    /// </summary>
    public class RequisitionDataDictionary : ModelEnumerator<Requisition>
    {
        public RequisitionDataDictionary(Requisition requisition) : base(requisition)
        {
        }

        public override IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            foreach (var item in GetModelSimplePropertyKeyValues())
                yield return item;
            foreach (var item in new ModelEnumerator<Client>(EnumeratorModel?.Client))
                yield return item;
            foreach (var item in new ModelEnumerator<User>(EnumeratorModel?.CreatedBy))
                yield return item;
        }

        /// <summary>
        /// Null for a null requisition; a missing client or creator gives its keys with null values.
        /// </summary>
        public static IDictionary<string, object> CreateDataDictionary(Requisition requisition)
        {
            if (requisition == null)
                return null;
            var dict = new Dictionary<string, object>();
            new RequisitionDataDictionary(requisition).ForEach(p => dict.Add(p.Key, p.Value));
            return dict;
        }
    }
}
