/*
 * Base view model that pulls a typed client out of the Initialize dictionary, where it is stored
 * under Constant.VM_ServiceClientKey, into the public client field.
 */
using System.Collections.Generic;
using MiteNia.Common.Util;

namespace MiteNia.Common.WPF
{
    /// <summary>
    /// 
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class SViewModelBase<T> : ViewModelBase
    {
        #region content
        public T client;

        #endregion

        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public override object Initialize(System.Collections.Generic.Dictionary<string, object> items)
        {
            // A null dictionary is treated as empty, so client keeps its default.
            if (items == null)
                items = new Dictionary<string, object>();

            // The stored value must be a T or the cast throws.
            if (items.ContainsKey(Constant.VM_ServiceClientKey))
            {
                client = (T) items[Constant.VM_ServiceClientKey];
            }
            return this;
        }
    }
}
