using ZALRELIN.Tapioca.Instance;

namespace ZALRELIN.Tapioca.Utilities
{
    /// <summary>
    /// Сообщение таксономии в рамках проверки
    /// </summary>
    public class TaxonomyMessage
    {
        /// <summary>
        /// Текст сообщения
        /// </summary>
        public string TaxonomyMessageString { get; set; }

        /// <summary>
        /// The role is serialized through MessageRoleString as its taxonomy URI. Reading that
        /// string while no role is set throws NullReferenceException.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        private MessageRole _messageRole;

        /// <summary>
        /// Роль сообщения
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public MessageRole MessageRole { get { return _messageRole; } set { _messageRole = value; } }

        /// <summary>
        /// Строкове значение роли сообщения для сериализации
        /// </summary>
        public string MessageRoleString { get { return _messageRole.TaxonomyName; } set { _messageRole = MessageRole.Parse(value); } }
    }
}
