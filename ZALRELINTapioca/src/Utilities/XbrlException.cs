using System;

namespace ZALRELIN.Tapioca.Utilities
{
	/// <summary>
	/// Исключительная ситуация, выбрасываемая при ошибках в структуре XBRL, например при циклической зависимости
	/// </summary>
	public class XbrlException : Exception
	{
		/// <summary>
		///  Конструктор создает исключительную ситуацию с заданным сообщением
		/// </summary>
		/// <param name="Message"></param>
		public XbrlException(string Message)
			: base(Message)
		{
		}

		/// <summary>
		///  Конструктор создает исключительную ситуацию с заданным сообщением и прикрепляет внутреннее исключение
		/// </summary>
		/// <param name="Message"></param>
		/// <param name="Inner"></param>
		public XbrlException(string Message, Exception Inner)
			: base(Message, Inner)
		{
		}
	}
}
