using System;

namespace ZALRELIN.Tapioca.Utilities
{
    /// <summary>
    /// Строка журнала для проверки существования факта.
    /// </summary>
    [Serializable]
    public class ExistenceAssertionEvaluationLogLine
    {
        /// <summary>
        /// Название концепта, элемента
        /// </summary>
        public string ConceptName
        {
            get;
            set;
        }

        /// <summary>
        /// Описание контекста
        /// </summary>
        public string ContextDescription
        {
            get;
            set;
        }

        /// <summary>
        /// Дата периодаЮ указанная в контексте
        /// </summary>
        public string Date
        {
            // Already formatted as text. It is stored, not computed.
            get;
            set;
        }

        /// <summary>
        /// Сообщение, отображаемое при события
        /// </summary>
        public string MessageText
        {
            get;
            set;
        }

        /// <summary>
        /// Идентификатор assertion, для которого вывелось сообщение
        /// </summary>
        public string VariableSetAssertionId
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Строка журнала для проверки значений.
    /// </summary>
    [Serializable]
    public class EvaluationAssertionEvaluationLogLine
    {
        /// <summary>
        /// Тип проверки / название assertion, в котором переменная присутствует
        /// </summary>
        public string Assertion
        {
            get;
            set;
        }

        /// <summary>
        /// Сообщение, отображаемое при события
        /// </summary>
        public string MessageText
        {
            get;
            set;
        }

        /// <summary>
        /// Название переменной
        /// </summary>
        public string VariableName
        {
            get;
            set;
        }

        /// <summary>
        /// Название для переменной для описания
        /// </summary>
        public string VariableLabel
        {
            get;
            set;
        }

        /// <summary>
        /// Описание контекста
        /// </summary>
        public string ContextDescription
        {
            get;
            set;
        }

        /// <summary>
        /// Дата в периоде, указанная в контексте
        /// </summary>
        public string Date
        {
            get;
            set;
        }

        /// <summary>
        /// Идентификатор assertion, для которого выводится сообщение
        /// </summary>
        public string VariableSetAssertionId
        {
            get;
            set;
        }
    }
}
