/*
 * Fact data for one formula variable in an assertion log: the inherited concept, context and
 * value, plus the variable's name.
 */
using Diwen.Xbrl;
using ZALRELIN.Tapioca.Taxonomy;

namespace ZALRELIN.Tapioca.Utilities
{

	public class LogAssertionVariableData : LogFactInfo
	        {
	            /// <summary>
	            /// Имя переменной
	            /// </summary>
	            public string VariableName
	            {
	                get;
	                set;
	            }

	         public LogAssertionVariableData()
	            {
	                Concept = new LogConceptData();
	                Context = new LogContextData();
	            }
	        }
}
