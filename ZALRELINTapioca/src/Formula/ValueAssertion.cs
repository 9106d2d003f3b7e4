/*
 * Evaluates a value assertion against an instance document. It compiles the assertion's XPath
 * test, evaluates the fact variables, then walks the combinations of candidate facts (one per
 * variable) depth-first. Each combination that passes the filters and the precondition has its
 * variables bound, the test's effective boolean value taken, and the result handed to
 * BuildMessage. OrganizeCycle drives the walk: it fills a linked array of FactItemForCombination
 * slots, checks each candidate against dependent, concept-relation and implicit dimension rules as
 * it is placed, and calls HandleCombinationOfFacts when every slot is filled. Per-call state lives
 * in fields shared by these methods and is emptied by CleanDataStorage in the finally block, while
 * sequence-only and no-variable assertions are evaluated on their own paths after the walk.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Diwen.Xbrl;
using ZALRELIN.Tapioca.Formula.Filters;
using ZALRELIN.Tapioca.Instance;
using ZALRELIN.Tapioca.Linkbase;
using ZALRELIN.Tapioca.Taxonomy;
using ZALRELIN.Tapioca.Utilities;
using ZALRELIN.Tapioca.XmlData;
using log4net;
using Saxon.Api;
using log4net.Core;
using Microsoft.Practices.ServiceLocation;
using CommonInfrastructure;

namespace ZALRELIN.Tapioca.Formula
{
    public class ValueAssertion : VariableSetAssertion
    {

        private IAppSettingsService _appSettingsService;
        /// <summary>
        /// Resolved from the service locator on first read and cached in the field. OrganizeCycle
        /// reads its ExecValidationTimeOut_Minutes to decide whether the combination walk has a
        /// time limit.
        /// </summary>
        public IAppSettingsService AppSettingsService
        {
            get
            {
                if(_appSettingsService == null )
                    _appSettingsService = ServiceLocator.Current.GetInstance<IAppSettingsService>();
                return _appSettingsService ;
            }
        }

        /// <summary>
        /// Snapshots of the fact combinations already passed on for evaluation in the current call.
        /// CheckIfSimilarCombinationHandled matches new combinations against them by reference, so
        /// the same set of facts is not evaluated twice.
        /// </summary>
        public List<FactItem[]> HandledCombinations { get; set; }

        /// <summary>
        /// Compiled test expression. It is set in EvaluateAssertion, read by HandleCombinationNew
        /// for each combination, and reset to null by CleanDataStorage after every call.
        /// </summary>
        internal XPathSelector selector;
        /// <summary>
        /// Stored at the start of EvaluateAssertion so HandleCombinationNew can log exceptions and
        /// count unsatisfied assertions without taking it as a parameter.
        /// </summary>
        internal FormulaProcessor formulaProcessor;

        /// <summary>
        /// Static millisecond totals shared by all ValueAssertion instances and reset at the start
        /// of each OrganizeCycle run. f1 adds up time spent in HandleCombinationOfFacts and f2 time
        /// spent placing and checking single candidates; f3 to f9 are only reset in this class.
        /// </summary>
        public static double f1 = 0;
        public static double f2 = 0;
        public static double f3 = 0;
        public static double f4 = 0;
        public static double f5 = 0;
        public static double f6 = 0;
        public static double f7 = 0;
        public static double f8 = 0;
        public static double f9 = 0;


        /// <summary>
        /// Passes the assertion resource, namespace map and DTS to VariableSetAssertion; all
        /// evaluation state is set up later, in EvaluateAssertion.
        /// </summary>
        public ValueAssertion(Resource resourceAssertion, Dictionary<string, string> namespaces, DTS _dts) : base(resourceAssertion, namespaces, _dts)
        {
        }

        /// <summary>
        /// Выполняет вычисление филтров и условия для утверждения (assertion).
        /// </summary>
        /// <param name="instance">Документ-инстанция, подлежащий проверке.</param>
        public override void EvaluateAssertion(InstanceDocument instance, FormulaProcessor formulaProcessor)
        {
            // The method runs in stages: compile the test, set its context item and parameters,
            // evaluate fact variables, order them into solitaryFactVariable and variableAsItem,
            // walk the combinations, then cover the sequence-only and no-variable cases. Each
            // early return still passes through the finally block.
            this.formulaProcessor = formulaProcessor;
            FormulaProcessor.log.Info("\r\nAssertion #" + formulaProcessor.CurrentFormulaIndex + ", " + Id + " (\"" + test + "\")");
            // Evaluation number shown in the assertionId log property. It grows by one for each
            // evaluated sequence or no-variable run; OrganizeCycle advances it by reference for
            // each evaluated combination.
            int evaluationCount = 1;
            bool result = false;

            VariableSet.dts = instance.Dts; //statically save this dts (for GetVariableValueByQname()).
            // Namespaces are taken from the DTS formula set of the instance being checked, so the
            // compiler resolves prefixes from that DTS.
            namespaces = VariableSet.dts.DtsFormula.Namespaces;
            dependencyGraph = new Graph();
            // Recreated per call, so nothing stored in PairsFactsSuitableDict by a previous call
            // carries over.
            PairsFactsSuitableDict = new Dictionary<string, Dictionary<string, bool>>();

            Processor processor = VariableSet.dts.DtsProcessor;

            try
            {
                // В коде .NET выражение XPath обычно скомпилировано в объект XPathExpression. 
                DeclareVariables(this, compiler); // declare variables from Variable Set

                try
                {
                    // Compiles the test expression; the catch below sorts compile errors by their
                    // message text to log a specific reason.
                    selector = FormulaResource.GetSelector(test, compiler);
                }
                catch (Exception ex)
                {
                    // The branches depend on the exact wording of the XPath processor's error
                    // messages.
                    if (ex.Message.Contains("Undeclared variable in XPath expression"))
                    {
                        // Keeps the text after the fixed prefix, which names the undeclared
                        // variable, for the log message.
                        string varName = ex.Message.Replace("Undeclared variable in XPath expression:", "");
                        formulaProcessor.LogAssertionException(this, ex, 
                            "Ошибка при чтении таксономии. Не определена переменная " + varName + " в выражении " + test);
                    }
                    else if (ex.Message.Contains("Unexpected token \")\" beyond end of expression"))
                    {
                        // Strips the fixed words from the message, keeping the extra token for the
                        // log.
                        string error = ex.Message.Replace("Unexpected token", "").Replace("beyond end of expression", "");
                        formulaProcessor.LogAssertionException(this, ex, 
                            "Ошибка при чтении таксономии. Найдены лишние символы в конце выражения: " + error + " в выражении " + test);

                        //исправляем (убираем лишние символы) и пробуем еще раз создать XPathSelector
                        test = test.Remove(test.LastIndexOf(')'), 1);
                        // By this point the test has had its last ')' removed once, so a test
                        // ending in '))' with one extra parenthesis now ends in ')'. A second
                        // compile is tried; if it also fails, selector is still null
                        // (CleanDataStorage nulls it after every call) and the method returns
                        // below.
                        try
                        {
                            selector = FormulaResource.GetSelector(test, compiler);
                            formulaProcessor.LogAssertionException(this, null, 
                                "Ошибка исправлена.  " + test);
                        }
                        catch (Exception ex2)
                        {
                            formulaProcessor.LogAssertionException(this, ex2, 
                                "Ошибка не исправлена.  " + test);
                        }
                    }
                    else if (ex.Message.Contains("Unexpected token") && ex.Message.Contains("beyond end of expression"))
                    {
                        // Same message shape with some other extra token. It is only logged and no
                        // repair is tried, so selector stays null.
                        string error = ex.Message.Replace("Unexpected token", "").Replace("beyond end of expression", "");
                        formulaProcessor.LogAssertionException(this, ex, 
                            "Ошибка при чтении таксономии. Найдены лишние символы в конце выражения: " + error + " в выражении " + test);
                    }
                    else
                    {
                        formulaProcessor.LogAssertionException(this, ex, 
                            "Ошибка при чтении таксономии.  " + test);
                    }
                }
                // Without a compiled test there is nothing to evaluate; the finally block still
                // clears the per-call collections.
                if (selector == null)
                {
                    return;
                }
                // The context item is the DTS-wide document when one exists, otherwise the root
                // node of this instance.
                if (VariableSet.dts.XBRLAllDoc != null)
                {
                    selector.ContextItem = VariableSet.dts.XBRLAllDoc;
                }
                else
                {
                    SetContextItemAllDoc(selector, instance.ThisXDocument.Root.GetXmlNode());
                }

                // Binds assertion parameters from parameterDictionary to the selector before any
                // variable is bound.
                BindParameters(selector, this, parameterDictionary);

                #region Sorting values (Fact items, Sequences)

                //Подготовка dictionaryu
                if (variableFallBack == null)
                {
                    // Created at most once per instance. CleanDataStorage does not clear it, so it
                    // is not emptied between calls here.
                    variableFallBack = new Dictionary<string, XdmAtomicValue>();
                }

                try
                {
                    // Timing for the log only; a run of more than three seconds adds an extra
                    // 'long' entry naming the assertion.
                    DateTime start = DateTime.Now;
                    //Добавление переменных из variables в variableItems
                    EvaluateFactVariables(variableItems, variableSequences);

                    TimeSpan timediff = DateTime.Now - start;
                    if (timediff.TotalSeconds > 3)
                    {
                        FormulaProcessor.log.Info("EvaluateFactVariables long " + Id);
                    }
                    FormulaProcessor.log.Info("EvaluateFactVariables: done in " + (DateTime.Now - start) + " ms (" + start + " - " + DateTime.Now + ")");
                }
                catch (Exception e)
                {
                    // The log4net global properties tag later log output with the assertion id and
                    // evaluation number.
                    GlobalContext.Properties["assertionId"] = Id + " (evaluation " + evaluationCount + ")";

                    GlobalContext.Properties["satisfied"] = "Exception";

                    formulaProcessor.LogAssertionException(this, e, 
                        "Assertion:" + Id + " message:" + e.Message);

                    // A failure in variable evaluation counts the assertion as not satisfied once
                    // and stops the evaluation.
                    formulaProcessor.assertionsNotSatisfied++;
                    evaluationCount++;

                    return;
                }
                // If the assertion has fact variables but none of them yielded items or sequences,
                // nothing is evaluated and nothing is counted.
                if (FactVariables.Count > 0 && variableItems.Count == 0 && variableSequences.Count == 0)
                {
                    return;
                }
                // A cancellation request ends the call before any combination is built.
                if (formulaProcessor.CancellationToken != null && formulaProcessor.CancellationToken.IsCancellationRequested)
                {
                    return;
                }

                // One entry per fact variable, in evaluation order; entry i here belongs to slot i
                // of the combination array walked by OrganizeCycle.
                solitaryFactVariable = new FactVariableCombinationData[FactVariables.Count];

                bool isSequence = false;
                String variableName = "";
                for (int variableIndex = 0; variableIndex < FactVariables.Count; variableIndex++)
                {
                    variableName = "";
                    // The evaluation-order maps give the variable name for each index and tell
                    // whether it is an item or a sequence variable; an index in neither map leaves
                    // the name empty.
                    if (variableItemsEvaluationOrders.ContainsKey(variableIndex))
                    {
                        isSequence = false;
                        variableName = variableItemsEvaluationOrders[variableIndex];
                    }
                    else if (variableSequencesEvaluationOrders.ContainsKey(variableIndex))
                    {
                        isSequence = true;
                        variableName = variableSequencesEvaluationOrders[variableIndex];
                    }
                    solitaryFactVariable[variableIndex] = new FactVariableCombinationData() { Name = variableName };
                    // SetVariable receives the fact variable found by name, and this supplies the
                    // variableDependentFilters resolved below.
                    solitaryFactVariable[variableIndex].SetVariable(GetFactVariable(solitaryFactVariable[variableIndex].Name, this));

                    //не более одного уровня зависимости
                    for (int variableDependentFilterIndex = 0; variableDependentFilterIndex < solitaryFactVariable[variableIndex].variableDependentFilters.Count; variableDependentFilterIndex++)
                    {
                        // -1 marks an unresolved dependency. The search looks only at variables
                        // with a smaller index, because a dependent filter needs the fact already
                        // chosen for its model variable when the walk reaches this variable.
                        solitaryFactVariable[variableIndex].variableDependentFilters[variableDependentFilterIndex].modelVariableIndex = -1;
                        for (int variableIndexI = 0; variableIndexI < variableIndex; variableIndexI++)
                        {
                            if (solitaryFactVariable[variableIndex].variableDependentFilters[variableDependentFilterIndex].Filter != null &&
                                solitaryFactVariable[variableIndexI].Name == solitaryFactVariable[variableIndex].variableDependentFilters[variableDependentFilterIndex].Filter.Variable)
                            {
                                solitaryFactVariable[variableIndex].variableDependentFilters[variableDependentFilterIndex].modelVariableIndex = variableIndexI;
                                break;
                            }
                        }
                        if (solitaryFactVariable[variableIndex].variableDependentFilters[variableDependentFilterIndex].modelVariableIndex == -1)
                        {
                            // A dependent filter naming a later or unknown variable stops the
                            // evaluation; the exception leaves through the outer catch and the
                            // finally block.
                            throw new Exception("Переменная \"" + solitaryFactVariable[variableIndex].Name +
                                                "\" зависит от переменной \"" + solitaryFactVariable[variableIndex].variableDependentFilters[variableDependentFilterIndex].Filter.Variable +
                                                "\", но эта переменная ещё не подобрана!");
                        }
                    }

                    if (isSequence)
                    {

                        // A sequence variable takes part in the walk through the first fact of
                        // each of its sequences; IsSuitable later finds the whole sequence again
                        // by comparing that first fact by reference.
                        List<FactItem> sequence= new List<FactItem>();
                        foreach (List<FactItem> sequ in variableSequences[variableName])
                        {
                            // Each sequence must hold at least one fact here, because only its
                            // first element is read.
                            sequence.Add(sequ[0]);
                        }
                        variableAsItem.Add(sequence);
                    }
                    else
                    {
                        variableAsItem.Add(variableItems[variableName]);
                    }
                    // variableAsItem and variableNamesAsItem stay aligned by index, so slot j of a
                    // combination belongs to variableNamesAsItem[j].
                    variableNamesAsItem.Add(variableName);
                }
                VariableSet.log.Debug(variableAsItem.Count);
                #endregion

                try
                {
                    // The logged count multiplies the number of candidates per item variable only,
                    // before fallbacks are added and before any pruning. With 3 and 4 candidates
                    // the log reads 'Combinations: 3*4 = 12', since the trailing '*' is removed.
                    int countCombine = 1;
                    string log = "Combinations: ";
                    for (int variableItemIndex = 0; variableItemIndex < variableItems.Count; variableItemIndex++)
                    {
                        countCombine *= variableItems.ElementAt(variableItemIndex).Value.Count();
                        log += variableItems.ElementAt(variableItemIndex).Value.Count() + "*";
                    }
                    log = log.Remove(log.Length - 1) + " = " + countCombine;
                    FormulaProcessor.log.Info(log);

                    bool breakCalc = false;
                    DateTime start = DateTime.Now;

                    // One accumulated dimension list per slot, filled by the implicit dimension
                    // combiners.
                    axisUniverseImplicit = new List<FactItemDimension>[variableAsItem.Count];
                    for (int i = 1; i < axisUniverseImplicit.Length; i++)
                    {
                        axisUniverseImplicit[i] = new List<FactItemDimension>();
                    }

                    // Created anew for each call, so duplicate detection only spans the
                    // combinations of this evaluation.
                    HandledCombinations = new List<FactItem[]>();

                    // OrganizeCycle returns false on a timeout or an evaluation error, and then
                    // the method returns straight away. When it returns true, evaluation goes on
                    // to the sequence-only and no-variable paths below.
                    breakCalc = OrganizeCycle(ref evaluationCount, new FactItemForCombination[variableAsItem.Count]);

                    FormulaProcessor.log.Info("Variants loop: done in " + (DateTime.Now - start) + " ms (" + start + " - " + DateTime.Now + ")");


                    if (!breakCalc)
                    {
                        return;
                    }
                }
                catch (Exception e)
                {
                    // An exception anywhere in the walk counts the assertion as not satisfied once
                    // and ends the call.
                    GlobalContext.Properties["satisfied"] = "Exception";
                    formulaProcessor.LogAssertionException(this, e, "\n\n\n НОВЫЙ ЦИКЛ УПАЛ:" + Id + "   " + test + e.Message);
                    formulaProcessor.assertionsNotSatisfied++;
                    return;
                }

                // The loop above adds one name per fact variable, so this path runs only when
                // FactVariables is empty yet sequences exist. Each sequence of each sequence
                // variable is then evaluated on its own.
                if (variableSequences.Count > 0 && variableNamesAsItem.Count == 0)
                {
                    // Filled by BindVariable with the facts actually bound, then passed to the
                    // precondition and to BuildMessage.
                    var used_facts = new Dictionary<string, FactItem>();
                    foreach (string variable_name in variableSequences.Keys)
                    {
                        foreach (List<FactItem> seq in variableSequences[variable_name])
                        {
                            variableAsSequenceEntries.Clear();  // It's cleaned only for result.
                            variableAsSequenceEntries.Add(variable_name, seq);

                            // No item facts are bound here; only the single sequence entry,
                            // parameters and fallbacks reach the selector.
                            BindVariable(processor, selector, new FactItem[0], variableNamesAsItem, variableAsSequenceEntries, used_facts, variableFallBack);

                            // When the precondition fails, the sequence is skipped without
                            // counting an evaluation.
                            if (EvaluatePrecondition(compiler, used_facts, variableAsSequenceEntries, variableFallBack))
                            {
                                #region из assertion 

                                GlobalContext.Properties["assertionId"] = Id + " (evaluation " + evaluationCount + ")";

                                // A dynamic error in the test counts the assertion as not
                                // satisfied once and ends the whole call, leaving later sequences
                                // unevaluated.
                                try
                                {
                                    // The test's effective boolean value, so an empty sequence
                                    // is false.
                                    result = selector.EffectiveBooleanValue();
                                }
                                catch (DynamicError e)
                                {
                                    GlobalContext.Properties["satisfied"] = "Exception";

                                    formulaProcessor.LogAssertionException(this, e,
                                        "Assertion:" + Test + "\n message:" + e.Message);

                                    formulaProcessor.assertionsNotSatisfied++;
                                    return;
                                }

                                
                                // BuildMessage receives the outcome together with the bound facts;
                                // evaluationCount then moves on for the next assertion id.
                                BuildMessage(result, formulaProcessor, compiler, parameterDictionary, used_facts, variableFallBack);
                                evaluationCount++;

                                #endregion
                            }
                        }
                    }
                }
                #region Без перерывов и FactVariables.Count = 0

                // With no fact variables at all, the test is evaluated once, with only general
                // variables, parameters and fallbacks bound.
                if (FactVariables.Count == 0)
                {
                    var used_facts = new Dictionary<string, FactItem>();
                    try
                    {
                        BindVariable(processor, selector, new FactItem[0], variableNamesAsItem, variableAsSequenceEntries, used_facts, variableFallBack);

                        if (EvaluatePrecondition(compiler, used_facts, variableAsSequenceEntries, variableFallBack))
                        {
                            #region из assertion 23 03 2017

                            GlobalContext.Properties["assertionId"] = Id + " (evaluation " + evaluationCount + ")";

                            try
                            {
              
                                result = selector.EffectiveBooleanValue();
                            }
                            catch (DynamicError e)
                            {
                                GlobalContext.Properties["satisfied"] = "Exception";

                                formulaProcessor.LogAssertionException(this, e,
                                    "Assertion:" + Test + "\n message:" + e.Message);

                                formulaProcessor.assertionsNotSatisfied++;
                                return;
                            }

                            
                            BuildMessage(result, formulaProcessor, compiler, parameterDictionary, used_facts, variableFallBack);
                            evaluationCount++;

                            #endregion
                        }
                    }
                    catch (EvaluatedEmptySequenceException)
                    {
                        // An EvaluatedEmptySequenceException from binding or the precondition
                        // means a general variable had no value; the assertion is logged as not
                        // evaluated rather than counted.
                        VariableSet.log.Info("Assertion not evaluated: Пустая последовательность для general variable. Test= " + Test);
                    }
                }                
                #endregion
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on every exit, including the early returns and exceptions, so the next call
                // on this instance starts from empty collections.
                CleanDataStorage();
            }
        }

        /// <summary>
        /// Empties the per-call collections and nulls the graph, selector, slot and axis arrays and
        /// the pair dictionary. HandledCombinations is null-checked because it is created only once
        /// the walk is reached, so an early return in the first call leaves it null.
        /// </summary>
        private void CleanDataStorage()
        {
            //Clean
            variableItems.Clear();
            variableAsSequenceEntries.Clear();
            variableItemsEvaluationOrders.Clear();
            variableSequencesEvaluationOrders.Clear();
            variableSequences.Clear();
            variableAsItem.Clear();
            variableNamesAsItem.Clear();
            parameterDictionary.Clear();
            dependencyGraph = null;
            gVCurrentEvaluationList.Clear();
            if (HandledCombinations != null)
            {
                HandledCombinations.Clear();
            }
            solitaryFactVariable = null;
            selector = null;
            axisUniverseImplicit = null;
            PairsFactsSuitableDict = null;
        }

        #region
        /// <summary>
        /// Walks the cartesian product of variableAsItem without recursion. coord.j is the slot
        /// being filled and coord.i the candidate index tried in it: a candidate passing IsSuitable
        /// moves j forward with i reset to 0, a rejected one moves i on, and an exhausted list
        /// steps back to the previous slot's next candidate. With lists [a,b] and [x,y],
        /// combinations reach HandleCombinationOfFacts as (a,x), (a,y), (b,x), (b,y), then j drops
        /// below 0. Returns false on a timeout or a failed combination.
        /// </summary>
        private bool OrganizeCycle(ref int k, FactItemForCombination[] cartesianProductItem)
        {
            f1 = 0;
            f2 = 0;
            f3 = 0;
            f4 = 0;
            f5 = 0;
            f6 = 0;
            f7 = 0;
            f8 = 0;
            f9 = 0;
            // No item variables means nothing to walk; true lets EvaluateAssertion go on to the
            // sequence-only and no-variable paths.
            if (variableAsItem.Count < 1) { return true; }

            // Read once so the same setting applies to every candidate check in this walk.
            bool flagImplicitFiltering = ImplicitFiltering;

            // добавляем fallback
            for (int i = 0; i < variableAsItem.Count; i++)
            {
                XdmAtomicValue val;
                variableFallBack.TryGetValue(variableNamesAsItem[i], out val);
                if (val != null)
                {
                    // A variable with a fallback value gets one extra FactItem built from that
                    // value at the end of its list. The fallback is therefore tried after the real
                    // facts, and IsSuitable accepts it without checks.
                    variableAsItem[i].Add(new FactItem(val.Value.ToString()));
                }
            }

            Stopwatch _assertionExecTimeOut = new Stopwatch();
            _assertionExecTimeOut.Start();

            Coord coord = new Coord();
            // No configured value means no time limit; otherwise the walk gives up once its
            // elapsed minutes exceed the setting.
            var isValidationTimeOutEnabled = AppSettingsService.ExecValidationTimeOut_Minutes.HasValue;
            var validationTimeOut = AppSettingsService.ExecValidationTimeOut_Minutes.GetValueOrDefault();

            while (true)
            {
                if (isValidationTimeOutEnabled)
                {
                    // The check runs at the top of each loop pass, so a long
                    // HandleCombinationOfFacts call is not interrupted; the limit is seen on the
                    // next pass.
                    if (_assertionExecTimeOut.Elapsed.TotalMinutes > validationTimeOut)
                    {
                        VariableSet.log.Error($"Error: Формула {k} Вычисляется более {AppSettingsService.ExecValidationTimeOut_Minutes} минут. Пропускаем");
                        return false;
                    }
                }
                // j below 0 means slot 0 has run out of candidates, so the walk is complete.
                if (coord.j < 0)
                {
                    break;
                }

                //если мы дошли до конца массива
                if (coord.j >= cartesianProductItem.Length)
                {
                    //позово выполняем
                    DateTime start_ = DateTime.Now;

                    // All slots are filled. Select and ToArray build a new array, so the snapshot
                    // stored in HandledCombinations is not changed by later moves in
                    // cartesianProductItem.
                    if (!HandleCombinationOfFacts(ref k, cartesianProductItem.Select(f => f.FactItem).ToArray()))
                    {
                        return false;
                    }
                    f1 += (DateTime.Now - start_).TotalMilliseconds;

                    ////позово возвращаемся
                    coord.j--;
                    // Backtrack to the last slot and resume it from the candidate after the one
                    // stored in its I.
                    coord.i = cartesianProductItem[coord.j].I + 1;

                    continue;
                }

                
                DateTime start = DateTime.Now;
                // The current slot has no candidates left: it is cleared and the previous slot is
                // resumed from its next candidate.
                if (coord.i >= variableAsItem[coord.j].Count)
                {
                    cartesianProductItem[coord.j] = null;
                    coord.j--;
                    if (coord.j < 0)
                        break;

                    // The slots after j are rebuilt when the walk moves forward again.
                    coord.i = cartesianProductItem[coord.j].I + 1;
                }
                else
                {
                    // Entering a slot fresh. The earlier slots stay fixed until this slot is
                    // exhausted, so the model facts of its dependent filters are set once for all
                    // of its candidates.
                    if (coord.i == 0)
                    {
                        SetModelFactForVariableDependentFilters(coord.j, cartesianProductItem);
                    }

                    if (FallBackFunc(cartesianProductItem, coord))
                    {
                        // Only slot 0 has no Previous, and there IsSuitable's result is not used.
                        // It can only return true at slot 0: a dependent filter at index 0 would
                        // have failed resolution in EvaluateAssertion, the concept-relation check
                        // needs n > 0, and the implicit loop over earlier slots is empty.
                        if (cartesianProductItem[coord.j].Previous == null)   //если у текущего факта нет предка
                        {
                            //определяем, сравнение для переменной значения - последовательность 
                            bool isSequence = IsSequenceAndGetConceptRelationFilters(coord.j, out var conceptRelationFilters);
                            IsSuitable(coord.j, cartesianProductItem, isSequence, conceptRelationFilters, flagImplicitFiltering);
                            coord.i = 0;
                            coord.j++;
                        }
                        else
                        {
                            //определяем, сравнение для переменной значения - последовательность 
                            bool isSequence = IsSequenceAndGetConceptRelationFilters(coord.j, out var conceptRelationFilters);
                            if (IsSuitable(coord.j, cartesianProductItem, isSequence, conceptRelationFilters, flagImplicitFiltering))
                            {
                                coord.i = 0;
                                coord.j++;
                            }
                            else
                            {
                                // A rejected candidate keeps j and moves to the next candidate in
                                // the same list.
                                coord.i++;
                            }
                        }
                        f2 += (DateTime.Now - start).TotalMilliseconds;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Puts candidate i of variable j into slot j, links it to slot j-1 through Previous, and
        /// records j and i so backtracking can resume from i + 1. It returns true in every case, so
        /// the check in OrganizeCycle only sequences the call.
        /// </summary>
        private bool FallBackFunc(FactItemForCombination[] cartesianProductItem, Coord coord)
        {
            cartesianProductItem[coord.j] = new FactItemForCombination(variableAsItem[coord.j][coord.i], coord.j > 0 ? cartesianProductItem[coord.j - 1] : null, coord.j, coord.i);
            return true;
        }

        /// <summary>
        /// Reports whether a variable after j has a variable-dependent filter naming variable j;
        /// valueCount bounds the indices scanned.
        /// </summary>
        private bool GetOtherVariablesDependOnCurrent(int j, int valueCount)
        {
            for (int variableIndex = j + 1; variableIndex < valueCount; variableIndex++)
            {
                foreach (VariableDependentFilterCombinationData variableDependentFilter in solitaryFactVariable[variableIndex].variableDependentFilters)
                {
                    if (variableDependentFilter.Filter.Variable == variableNamesAsItem[j])
                    {
                        return true;
                    }
                }
            }
            return false;
        }



        /// <summary>
        /// Checks the candidate in slot n against the facts already in slots 0 to n-1: its
        /// variable-dependent filters, the concept-relation filters of sequence variables, and,
        /// with implicit filtering on, uncovered-aspect matching with each earlier fact.
        /// </summary>
        private bool IsSuitable(int n, FactItemForCombination[] cartesianProductItem, bool isSequence, List<ConceptRelationFilter> conceptRelationFilters, bool flagImplicitFiltering)
        {
            // Fallback candidates skip every check, so a variable with a fallback value has at
            // least one candidate that passes.
            if (cartesianProductItem[n].FactItem.IsFallback) return true;

            //ф-я вернет false если не (прошло по явным фильтрам или если переменные связанны зависимостью и прошло по зависимому фильтру 
            //если условие верно то переходим к следующему факту 
            foreach (var variableDependentFilter in solitaryFactVariable[n].variableDependentFilters)
            {
                // The model facts for these filters were set by
                // SetModelFactForVariableDependentFilters when the slot was entered.
                if (!variableDependentFilter.Filter.CheckMatch(cartesianProductItem[n].FactItem))
                {
                    return false;
                }
            }

            //проверка conceptRelationFilter
            if (isSequence && n > 0)
            {
                //если переменная это последовательность фактов то нас инетерсует только первый факт в этой последовательности
                //для этого находим первый факт в массиве 
                List<FactItem> sequence = variableSequences[solitaryFactVariable[n].Name].FirstOrDefault(s => s.Count > 0 && ReferenceEquals(s[0], cartesianProductItem[n].FactItem));

                //проверка conceptRelationFilter
                foreach (ConceptRelationFilter relationFilter in conceptRelationFilters)
                {
                    //если у текущей переменной есть фильтр conceptRelationFilter и по нему не прошло то facts_suited_for_each_var = false; выходим из цикла
                    if (!IsConceptRelationshipSatisfied(cartesianProductItem[n - 1].FactItem, sequence, relationFilter))
                    {
                        // For a sequence variable, the candidate is the first fact of one of its
                        // sequences, so that sequence is looked up by reference. It is tested
                        // against the fact in slot n-1 for each concept-relation filter, and one
                        // failing filter rejects the candidate.
                        return false;
                    }
                }
            }

            

            // проверка covered dimensions
            // Случай, когда переменные выбираются факты со всеми явными измерениями.
            if (flagImplicitFiltering)
            {
                // Every earlier slot is compared, not just the previous one; the first pair whose
                // uncovered aspects differ rejects the candidate.
                for (int variableIndexI = 0; variableIndexI < n; variableIndexI++)
                {
                    // Возвращает элементы, для которых выбранные измерения соответствуют query_fact.
                    bool flag_all_id = MatchUncoveredAspect(cartesianProductItem[n].FactItem, cartesianProductItem[variableIndexI].FactItem,
                                                            this, solitaryFactVariable[n].Variable, solitaryFactVariable[variableIndexI].Variable);

                    if (!flag_all_id)
                    {
                        return false;
                    }

                }
            }
            return true;
        }

        /// <summary>
        /// Gives each dependent filter of variable n the fact currently chosen for its model
        /// variable. A fallback model fact is not passed, so the filter keeps whatever model fact
        /// it held before.
        /// </summary>
        private void SetModelFactForVariableDependentFilters(int n, FactItemForCombination[] cartesianProductItem)
        {
            foreach (VariableDependentFilterCombinationData variableDependentFilter in solitaryFactVariable[n].variableDependentFilters)
            {
                if (!cartesianProductItem[variableDependentFilter.modelVariableIndex].FactItem.IsFallback)
                    variableDependentFilter.Filter.SetModelFact(cartesianProductItem[variableDependentFilter.modelVariableIndex].FactItem);
            }
        }

        private bool IsSequenceAndGetConceptRelationFilters(int n, out List<ConceptRelationFilter> conceptRelationFilters)
        {
            // A variable counts as a sequence when its name is a key in variableSequences. Only
            // then are its concept-relation filters collected; otherwise the list stays empty.
            var isSequence = variableSequences.ContainsKey(solitaryFactVariable[n].Name);
            conceptRelationFilters = new List<ConceptRelationFilter>();
            if (isSequence)
            {
                // получить фильтр по типу concept-relation, если он есть для значения-последовательности.
                conceptRelationFilters = solitaryFactVariable[n].Variable.Filters.OfType<ConceptRelationFilter>().ToList();
            }
            return isSequence;
        }

        /// <summary>
        /// Resets isCovered on every dimension of the fact's context; fallback facts are left
        /// alone.
        /// </summary>
        private void CleanCoveredDimnesionsOfFact(FactItem factItem)
        {
            if (factItem.IsFallback) return;

            foreach (FactItemDimension contextFilterDimension in factItem.ContextRef.dimensions)
            {
                contextFilterDimension.isCovered = false;
            }
        }

        // Проверка, покрываются ли измерения каждого элемента фильтром. 
        private void MarkCoveredDimensions(FactVariable variable, FactItem value)
        {
            // Lets each filter whose Cover flag is set mark the dimensions of value that it
            // covers.
            foreach (Filter filter in variable.Filters)
            {
                if (filter.Cover)
                {
                    filter.MarkCoveredDimensions(this, value);
                }
            }
        }

        /// <summary>
        /// Builds axisUniverseImplicit[factIndex], the dimension set accumulated over slots 0 to
        /// factIndex, and reports whether that fact implicitly matches the earlier ones. A covered
        /// entry in the set takes the fact's value; a dimension uncovered on both sides needs equal
        /// values; one only in the fact is kept when every earlier variable covers its aspect; one
        /// only in the set must be covered, have a default, or be covered by this slot's variable.
        /// Example: accumulated uncovered D=v1 against the fact's uncovered D=v2 returns false.
        /// </summary>
        private bool CombineImplicitDimensionFilters(FactItem[] cartesianProductItem, int factIndex)
        {
            //получаем измерения факта из переменной с текущим номером 
            List<FactItemDimension> queryFactSituation = new List<FactItemDimension>(cartesianProductItem[factIndex].ContextRef.dimensions);

            // Stays true when every earlier slot holds a fallback, including factIndex 0; the
            // fact's own dimensions then start a new set.
            bool factsWithNoImplicitFiltering = true;
            //проверяем явлается ли переменная с текущей по порядку единственной переменной с неявными фильтрами (covered dimensions)
            for (int variableIndexI = 0; variableIndexI < factIndex; variableIndexI++)
            {
                if (!cartesianProductItem[variableIndexI].IsFallback)
                {
                    factsWithNoImplicitFiltering = false;
                    break;
                }
            }

            if (factsWithNoImplicitFiltering)
            {
                axisUniverseImplicit[factIndex] = new List<FactItemDimension>();
                //ставим прием даже с пустой последовательностью для проверки
                foreach (FactItemDimension factDim in cartesianProductItem[factIndex].ContextRef.dimensions)
                {
                    axisUniverseImplicit[factIndex].Add(CreateCopyOfContextDimension(factDim));
                }
            }
            else
            {
                //ставим прием даже с пустой последовательностью для проверки
                axisUniverseImplicit[factIndex] = new List<FactItemDimension>(axisUniverseImplicit[factIndex - 1]);


                // The list copy starts from the previous slot's set and shares its dimension
                // objects; entries are replaced or added below, not changed in place.
                foreach (FactItemDimension factDim in queryFactSituation)
                {
                    FactItemDimension axisDim = axisUniverseImplicit[factIndex].FirstOrDefault(a => a.id == factDim.id);
                    if (axisDim != null)
                    {
                        // A covered entry in the accumulated set gives way to this fact's value
                        // for that dimension.
                        if (axisDim.isCovered)
                        {
                            //заменяем соруженное измерение координаты на хначение из факта, т.к. покрытое измерение предка всегда переопределяется потомком
                            axisUniverseImplicit[factIndex].Remove(axisDim);
                            axisUniverseImplicit[factIndex].Add(CreateCopyOfContextDimension(factDim));
                        }
                        else
                        {
                            if (!factDim.isCovered && 
                                !factDim.value.Equals(axisDim.value)) //является ли измерение фильтром - если нет 
                            {
                                //Если оба считают данное измерение не покрытым, они должны быть равны по значению для этого измерения. В противном случае, задачей является несовпадающим. 

                                //Поскольку проверка имплицитной фильтрации потомка и предка происходит делается через найденное измерение в факте предка, то этот факт является сравниваемым и проверка вернет false
                                return false;
                            }
                        }
                    }
                    else
                    {
                        if (!factDim.isCovered)
                        {
                            //проверка, что аспект измерения покрыт
                            bool Flag_Aspect_Covered = true;
                            // The fact's uncovered dimension is not in the accumulated set, so it
                            // is accepted only when every earlier variable lists its aspect among
                            // its covered dimensions.
                            for (int variableIndexI1 = 0; variableIndexI1 < factIndex; variableIndexI1++)
                            {
                                if (!IsDimensionAspectCovered(factDim, solitaryFactVariable[variableIndexI1].Variable))
                                {
                                    Flag_Aspect_Covered = false;
                                    break;
                                }
                            }

                            if (Flag_Aspect_Covered)
                            {
                                axisUniverseImplicit[factIndex].Add(factDim);
                            }
                            else 
                            {
                                // When not every earlier variable covers the aspect, the fact is
                                // rejected here.
                                if (factDim.dimension.defaultValue == null)
                                {
                                    return false; //Задача не имплицитно соответствует, если измерение не имеет значения по умолчанию и наборы измерений для двух элементов не равны.
                                }
                                if (!factDim.isCovered)
                                {
                                    return false; //Задача не имплицитно соответствует, если измерение не имеет значения по умолчанию и наборы измерений для двух элементов не равны.
                                }
                            }
                        }
                    }
                }
                // Reverse check: a dimension in the accumulated set that the fact lacks is
                // tolerated only if it is covered, has a default value, or its aspect is covered
                // by this slot's variable.
                foreach (FactItemDimension axisDim in axisUniverseImplicit[factIndex])
                {
                    if (queryFactSituation.FirstOrDefault(f => f.id == axisDim.id) == null)
                    {
                        if (!axisDim.isCovered && axisDim.dimension.defaultValue == null && !IsDimensionAspectCovered(axisDim, solitaryFactVariable[factIndex].Variable))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        //Тоже самое, что и выше только поменял cartesianProductItem с индексом
        private bool CombineImplicitDimensionFilters2(FactItemForCombination[] cartesianProductItem, int factIndex)
        {
            // Same rules as CombineImplicitDimensionFilters, applied to the linked slots. A
            // fallback candidate adds no dimensions and just inherits the previous slot's set.
            if (cartesianProductItem[factIndex].FactItem.IsFallback)
            {
                axisUniverseImplicit[factIndex] = new List<FactItemDimension>(axisUniverseImplicit[factIndex - 1]);
                return true;
            }
            //получаем измерения факта из переменной с текущим номером 
            List<FactItemDimension> queryFactSituation = new List<FactItemDimension>(cartesianProductItem[factIndex].FactItem.ContextRef.dimensions);

            bool factsWithNoImplicitFiltering = true;
            //проверяем явлается ли переменная с текущей по порядку единственной переменной с неявными фильтрами (covered dimensions)
            for (int variableIndexI = 0; variableIndexI < factIndex; variableIndexI++)
            {
                if (!cartesianProductItem[variableIndexI].FactItem.IsFallback)
                {
                    factsWithNoImplicitFiltering = false;
                    break;
                }
            }

            if (factsWithNoImplicitFiltering)
            {
                axisUniverseImplicit[factIndex] = new List<FactItemDimension>();
                //ставим прием даже с пустой последовательностью для проверки
                foreach (FactItemDimension factDim in cartesianProductItem[factIndex].FactItem.ContextRef.dimensions)
                {
                    axisUniverseImplicit[factIndex].Add(CreateCopyOfContextDimension(factDim));
                }
            }
            else
            {
                //ставим прием даже с пустой последовательностью для проверки
                axisUniverseImplicit[factIndex] = new List<FactItemDimension>(axisUniverseImplicit[factIndex - 1]);


                foreach (FactItemDimension factDim in queryFactSituation)
                {
                    FactItemDimension axisDim = axisUniverseImplicit[factIndex].FirstOrDefault(a => a.id == factDim.id);
                    if (axisDim != null)
                    {
                        if (axisDim.isCovered)
                        {
                            //заменяем соруженное измерение координаты на хначение из факта, т.к. покрытое измерение предка всегда переопределяется потомком
                            axisUniverseImplicit[factIndex].Remove(axisDim);
                            axisUniverseImplicit[factIndex].Add(CreateCopyOfContextDimension(factDim));
                        }
                        else
                        {
                            // Both sides leave the dimension uncovered, so their values must be
                            // equal; for example, D=v1 against D=v1 keeps the entry and the fact
                            // goes on to the next dimension.
                            if (!factDim.isCovered && !factDim.value.Equals(axisDim.value)) //является ли измерение фильтром - если нет 
                            {
                                //Если оба считают данное измерение не покрытым, они должны быть равны по значению для этого измерения. В противном случае, задачей является несовпадающим. 
                                return false;
                            }
                        }
                    }
                    else
                    {
                        if (!factDim.isCovered)
                        {
                            //проверка, что аспект измерения покрыт
                            bool Flag_Aspect_Covered = true;
                            for (int variableIndexI1 = 0; variableIndexI1 < factIndex; variableIndexI1++)
                            {
                                if (!IsDimensionAspectCovered(factDim, solitaryFactVariable[variableIndexI1].Variable))
                                {
                                    Flag_Aspect_Covered = false;
                                    break;
                                }
                            }

                            if (Flag_Aspect_Covered)
                            {
                                axisUniverseImplicit[factIndex].Add(factDim);
                            }
                            else
                            {
                                if (factDim.dimension.defaultValue == null)
                                {
                                    return false; //Задача не имплицитно соответствует, если измерение не имеет значения по умолчанию и наборы измерений для двух элементов не равны.
                                }
                                if (!factDim.isCovered)
                                {
                                    return false; //Задача не имплицитно соответствует, если измерение не имеет значения по умолчанию и наборы измерений для двух элементов не равны.
                                }
                            }
                        }
                    }
                }
                foreach (FactItemDimension axisDim in axisUniverseImplicit[factIndex])
                {
                    if (queryFactSituation.FirstOrDefault(f => f.id == axisDim.id) == null)
                    {
                        if (!axisDim.isCovered && axisDim.dimension.defaultValue == null && !IsDimensionAspectCovered(axisDim, solitaryFactVariable[factIndex].Variable))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// A separate object is stored, so later changes to isCovered on the fact's context
        /// dimension, such as those made by CleanCoveredDimnesionsOfFact, do not alter the copied
        /// entry.
        /// </summary>
        private static FactItemDimension CreateCopyOfContextDimension(FactItemDimension dim)
        {
            return new FactItemDimension() { id = dim.id, value = dim.value, isCovered = dim.isCovered, dimension = dim.dimension, originalValue = dim.originalValue };
        }

        //проверка контекстных измерений подобранного факта на наличие "полных" измерений - измерение считается полном, если котекст обеих фильтров не переопределен
        private bool IsDimensionAspectCovered(FactItemDimension axis, FactVariable variable)
        {
            // An aspect is covered when the variable's coveredDimensions holds the dimension's
            // originalName; the comparison is exact string equality.
            foreach (string coveredDimension in variable.coveredDimensions)
            {
                if (coveredDimension == axis.dimension.originalName)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
        #region
        /// <summary>
        /// Walk position for OrganizeCycle: j is the slot (variable) index and i the candidate
        /// index within variableAsItem[j]; both start at 0.
        /// </summary>
        private class Coord
        {
            public int i { get; set; }
            public int j { get; set; }
        }

        #endregion




        /// <summary>
        /// Decides whether a full combination is evaluated. It skips combinations already covered
        /// by HandledCombinations, applies implicit matching when enabled, skips all-fallback
        /// combinations unless a non-fallback sequence entry is set, and otherwise records and
        /// evaluates the combination. Returns false only when HandleCombinationNew does, which ends
        /// the walk.
        /// </summary>
        private bool HandleCombinationOfFacts(ref int k, FactItem[] usedFact)
        {
           bool applyCombination = false;

            // Оптимизируем обработку комбинация фактов на основании исключения обработаных комбинации
            if (CheckIfSimilarCombinationHandled(usedFact, 0, HandledCombinations, variableNamesAsItem.Count))
            {
                // A combination already covered by a handled one is treated as done, not as an
                // error.
                return true;
            }
            
            applyCombination = true;

            // Cleared for each combination so entries from the previous one are not bound again.
            variableAsSequenceEntries.Clear();

            if (ImplicitFiltering)
            {
                applyCombination = ImplicitlyMatchItems(usedFact, variableNamesAsItem, variableSequences, variableFallBack, this);
            }
            else
            {
                // Without implicit filtering, a combination is applied whenever there is at least
                // one item variable, which holds for every call OrganizeCycle makes here.
                applyCombination = 0 < variableNamesAsItem.Count;
            }

            // Если используется factVariable, в которой нет набора фактов, и если
            // она не соответствует обязательному критерию или
            // предварительному условию, то не требуется вычислять правило. То есть проверять осталнье факты не нужно.
            // так как $COUNTRY_AND_ZONE не соответствует критерию переменной факта $country_and_zone, 
            // assertion1 , $COUNTRY_AND_ZONE = 0.
            //assertion1, optional missing-fact.xml

            if (usedFact.FirstOrDefault(f => !f.IsFallback) == null)
            {
                // Reached when every fact in the combination is a fallback. Such a combination is
                // evaluated only when a sequence entry exists whose first fact is not a fallback.
                if (variableAsSequenceEntries.Count == 0 || variableAsSequenceEntries.First().Value[0].IsFallback)
                {
                    return true;
                }
            }

            if (applyCombination)
            {
                // Recorded before evaluation, so even a combination whose precondition fails
                // counts as handled.
                HandledCombinations.Add(usedFact);
                if (!HandleCombinationNew(ref k, usedFact))
                {
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// Narrows the handled list one position at a time: at position numOfVariable it keeps
        /// combinations holding the same fact object, while a fallback at that position keeps them
        /// all. After the last position, any survivor means a match. With (a,x) handled, (a,F) with
        /// F a fallback matches and is skipped, but (b,F) does not; an emptied list gives false on
        /// the next call.
        /// </summary>
        private bool CheckIfSimilarCombinationHandled(FactItem[] usedFact, int numOfVariable, List<FactItem[]> handledCombinations, int numOfVariables)
        {
            if (handledCombinations.Count == 0)
            {
                return false;
            }

            List<FactItem[]> filteredHandledCombinations;
            if (usedFact[numOfVariable].IsFallback)
            {
                filteredHandledCombinations = handledCombinations;
            }
            else
            {
                // ReferenceEquals is used, so two distinct FactItem objects with equal content do
                // not match.
                filteredHandledCombinations = handledCombinations.Where(h => ReferenceEquals(h[numOfVariable],usedFact[numOfVariable])).ToList();
            }
            if (numOfVariable < numOfVariables - 1)
            {
                return CheckIfSimilarCombinationHandled(usedFact, numOfVariable + 1, filteredHandledCombinations, numOfVariables);
            }

            //последний ключ
            return filteredHandledCombinations.Count != 0;
        }

        /// <summary>
        /// Binds the combination's facts to the selector and evaluates the precondition; if it
        /// holds, evaluates the test, passes the result to BuildMessage and advances k. A failed
        /// precondition returns true without counting, while an exception from the test counts the
        /// assertion as not satisfied and returns false, which stops OrganizeCycle and the whole
        /// evaluation.
        /// </summary>
        private bool HandleCombinationNew(ref int k, FactItem[] usedFacts)
        {
            // Filled by BindVariable and read by the precondition and BuildMessage; a new
            // dictionary per combination keeps bindings from different combinations apart.
            Dictionary<string, FactItem> used_facts = new Dictionary<string, FactItem>();

            BindVariable(VariableSet.dts.DtsProcessor, selector, usedFacts, variableNamesAsItem, variableAsSequenceEntries, used_facts, variableFallBack);

            if (EvaluatePrecondition(compiler, used_facts, variableAsSequenceEntries, variableFallBack))
            {
                #region из assertion

                // The evaluation number k is set in the log property before the test runs, so any
                // exception logged below carries it.
                GlobalContext.Properties["assertionId"] = Id + " (evaluation " + k + ")";


                bool result;
                try
                {
                    // This uses the effective boolean value, as the other paths do. Any exception
                    // here counts the assertion as not satisfied and ends the loop.
                    result = selector.EffectiveBooleanValue();
                }
                catch (Exception e)
                {
                    GlobalContext.Properties["satisfied"] = "Exception";

                    formulaProcessor.LogAssertionException(this, e,
                        "Assertion:" + Test + " \n message:" + e.Message);

                    formulaProcessor.assertionsNotSatisfied++;
                    return false;
                }

                DateTime _d = DateTime.Now;
                BuildMessage(result, formulaProcessor, compiler, parameterDictionary, used_facts, variableFallBack);
                // BuildMessage time is added to the static Filter.f1 total, not to this class's
                // f1.
                Filter.f1 += (DateTime.Now - _d).TotalMilliseconds;
                k++;

                #endregion
            }
            return true;
        }

    }
}
