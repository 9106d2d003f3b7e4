using System;
using System.Linq;

namespace ZALRELIN.Tapioca.Utilities
{
    /// <summary>
    /// Роли сообщений.
    /// </summary>
    public sealed class MessageRole : TaxonomyEnumItem
    {
        /// <summary>
        /// The constructors are private, so the only instances are the static fields below.
        /// </summary>
        private MessageRole(int value, string taxonomyName, string displayName)
            : base(value, taxonomyName, displayName)
        {
        }

        private MessageRole()
        {
        }

        ///<summary>
        ///Роль сообщений об ошибках ROLE_TECH = "http://www.xbrl.org/2010/role/message"
        ///</summary>
        public static readonly MessageRole ROLE_TECH = new MessageRole(0, "http://www.xbrl.org/2010/role/message", "Сообщения об ошибке");

        ///<summary>
        ///Роль технических сообщений ROLE_ERROR = "http://www.xbrl.org/2010/role/terseMessage"
        ///</summary>
        public static readonly MessageRole ROLE_ERROR = new MessageRole(1, "http://www.xbrl.org/2010/role/terseMessage", "Технические сообщения");

        ///<summary>
        ///Роль развернутых сообщений ROLE_VERBOSE = "http://www.xbrl.org/2010/role/verboseMessage"
        ///</summary>
        public static readonly MessageRole ROLE_VERBOSE = new MessageRole(2, "http://www.xbrl.org/2010/role/verboseMessage", "Полные сообщения");

        /// <summary>
        /// Ссылка на свойство по умолчанию, чтобы не менять определение роли таксономии
        /// </summary>
        public static readonly MessageRole DEFAULT_DISPLAY_ROLE = ROLE_TECH;

        /// <summary>
        /// If the parsed item is not a MessageRole, result can be true while parsedValue is null.
        /// </summary>
        public static bool TryParse(string taxonomyName, out MessageRole parsedValue)
        {
            TaxonomyEnumItem parsedEnumItem;
            bool result = TaxonomyEnumItem.TryParse(taxonomyName, out parsedEnumItem);
            parsedValue = parsedEnumItem as MessageRole;
            return result;
        }

        /// <exception cref="System.ArgumentException">No role item for corresponding taxonomy key. </exception>
        public static new MessageRole Parse(string taxonomyName)
        {
            // The as cast gives null when the taxonomy name belongs to another kind of item.
            var result = TaxonomyEnumItem.Parse(taxonomyName) as MessageRole;
            return result;
        }

        /// <summary>
        /// Преобразование из таксономической строки в MessageRole
        /// </summary>
        /// <param name="taxonomyName"></param>
        /// <returns></returns>
        public static explicit operator MessageRole(string taxonomyName)
        {
            return MessageRole.Parse(taxonomyName);
        }

        /// <summary>
        /// Equality compares only the numeric value.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            MessageRole item = obj as MessageRole;
            if (item == null)
            {
                return false;
            }
            return value.Equals(item.value);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static new MessageRole[] GetValues()
        {
            // Entries of base instance that are not MessageRole become null in the array.
            return instance.Select(item => item.Value as MessageRole).ToArray();
        }
    }
}
