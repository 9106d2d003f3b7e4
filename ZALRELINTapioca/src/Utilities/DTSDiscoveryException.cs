using System;

namespace ZALRELIN.Tapioca.Utilities
{
	/// <summary>
	/// Исключительная ситуация, выбрасываемая при обнаружении ошибок на этапе чтения DTS
	/// </summary>
	public class DTSDiscoveryException : Exception
	{
		/// <summary>
		///  Конструктор создает исключительную ситуацию с заданным сообщением
		/// </summary>
		/// <param name="Message"></param>
		public DTSDiscoveryException(string Message)
			: base(Message)
		{
		}

		/// <summary>
		///  Конструктор создает исключительную ситуацию с заданным сообщением и прикрепляет внутреннее исключение
		/// </summary>
		/// <param name="Message"></param>
		/// <param name="Inner"></param>
		public DTSDiscoveryException(string Message, Exception Inner)
			: base(Message, Inner)
		{
		}
	}
}
