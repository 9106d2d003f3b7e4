using System;
using System.Collections.Generic;
using System.Linq;
using ZALRELIN.Tapioca.Instance;

namespace ZALRELIN.Tapioca.Utilities
{
    /// <summary>
    /// Результат вычисления assertion - результат проверки, сообщение, входящие данные, которые произвели именно такой результат
    /// </summary>
    [Serializable]
    public class AssertionEvaluationResult
    {
        /// <summary>
        /// Тип assertion - value-assertion, existence-assertion, consistency-assertion
        /// </summary>
        public string AssertionType
        {
            get;
            set;
        }

        /// <summary>
        /// Идентификатор assertion, чтобы указывать в какой именно assertion привела проверка
        /// </summary>
        public string VariableSetAssertionId
        {
            get;
            set;
        }

        /// <summary>
        /// Test формула для проверки
        /// </summary>
        public string Test
        {
            get;
            set;
        }

        /// <summary>
        /// Удовлетворение проверки. null не нашлось данных для проверки, true есть, и проверка удовлетворена, false вычисление сообщения
        /// </summary>
        public bool? IsSatisfied
        {
            get;
            set;
        }

        /// <summary>
        /// Сообщения объединенные в списк для сериализации
        /// </summary>
        public List<TaxonomyMessage> Messages { get; set; }

        /// <summary>
        /// Идентификатор типа сообщения, для вывода и фильтрации, scOK, scInformational, scTolerableError, scTechError
        /// </summary>
        public string TaxonomySeverityId
        {
            get;
            set;
        }

        /// <summary>
        /// Название типа сообщения, для вывода и фильтрации
        /// </summary>
        public string TaxonomySeverityTitle
        {
            get;
            set;
        }

        /// <summary>
        /// Расширенное сообщение - подстановка переменных
        /// </summary>
        public string ExtendedMessage
        {
            get;
            set;
        }

        /// <summary>
        /// Данные по переменным - их значения, концепты, контексты
        /// </summary>
        public List<LogAssertionVariableData> Variables
        {
            get;
            set;
        }

        /// <summary>
        /// Конструктор инициализирует список входных данных
        /// </summary>
        public AssertionEvaluationResult()
        {
            // Both lists are non-null and empty after construction.
            Variables = new List<LogAssertionVariableData>();
            Messages = new List<TaxonomyMessage>();
        }

        /// <summary>
        /// Сообщение assertion
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        [Obsolete("Следует использовать GetMessage(messageRole) для получения сообщения с заданной ролью")]
        public string TaxonomyMessage 
        { 
            get
            {
                // DEFAULT_DISPLAY_ROLE is ROLE_TECH.
                return GetMessage(MessageRole.DEFAULT_DISPLAY_ROLE);
            }
        }

        /// <summary>
        /// Получить сообщение с заданной ролью
        /// </summary>
        /// <param name="messageRole">Роль сообщений</param>
        /// <returns>Сообщение с указанной ролью</returns>
        public string GetMessage(MessageRole messageRole)
        {
            // Returns null when there are no messages or none has the requested role.
            if (Messages == null || Messages.Count < 1) return null;
            // Takes the first match. A message whose MessageRole is null throws
            // NullReferenceException here.
            return Messages.FirstOrDefault(msg => msg.MessageRole.Equals(messageRole))?.TaxonomyMessageString;
        }
    }

}
