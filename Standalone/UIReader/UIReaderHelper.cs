using System;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;

using SpreadsheetGear;

namespace Standalone.UIReader
{
	//this simple class provides tools to get some private/hidden members (e.g. properties, methods, and so on) as "MemberInfo" or "Tuple" object's etc
	public static class ReflectionHelper
	{
		public delegate Boolean PropertySelector (PropertyInfo info);

		public delegate Boolean FieldSelector (FieldInfo info);

		public delegate Boolean MemberSelector (MemberInfo info);
	
		public delegate Boolean MethodSelector (MethodInfo info);
		
		public delegate Boolean ConstructorSelector (ConstructorInfo info);
	
		public delegate Boolean TypeSelector (Type type);
		
		/// <param name = "obj" > Referense to __declared__ object </param>
		/// <param name = "pType" > Data type of __declared__ object </param>
		/// <param name = "flags" > Simply, it's "public, private, static, instance and etc" flags (one or more separated by "|" operator) </param>
		/// <param name = "selector" > Property Selector </param> 		
		public static Tuple<object, System.Type> GetProperty (object obj, Type pType, BindingFlags flags, PropertySelector selector)
		{
			// Only the first property that matches is used, in the order GetProperties returns
			// them, and that order is not guaranteed. Returns null when nothing matches.
			var prop = pType.GetProperties (flags).FirstOrDefault (x => selector (x));
				
			if (prop != null) 
				return (new Tuple<object, System.Type> (prop.GetValue (obj, null), prop.PropertyType));	
			
			return null;
		}
		
		/// <param name = "obj" > Referense to __declared__ object </param>
		/// <param name = "pType" > Data type of __declared__ object </param>
		/// <param name = "flags" > Simply, it's "public, private, static, instance and etc" flags (one or more separated by "|" operator) </param>
		/// <param name = "selector" > Field Selector </param> 
		public static Tuple<object, System.Type> GetField (object obj, Type pType, BindingFlags flags, FieldSelector selector) 
		{
			// Returns null when no field matches. The returned pair holds the field's value and
			// its declared type, not the runtime type of the value.
			var field = GetFields (obj, pType, flags, selector).FirstOrDefault ();
		
			if (field == null) 
				return null;
			
			return (new Tuple<object, System.Type> (field.GetValue (obj), field.FieldType));
		}
		
		/// <param name = "obj" > Referense to __declared__ object </param>
		/// <param name = "pType" > Data type of __declared__ object </param>
		/// <param name = "flags" > Simply, it's "public, private, static, instance and etc" flags (one or more separated by "|" operator) </param>
		/// <param name = "selector" > Field Selector </param> 
		public static IEnumerable <FieldInfo> GetFields (object obj, Type pType, BindingFlags flags, FieldSelector selector)
		{			
			// The result is lazy, so the selector runs only when the sequence is enumerated.
			return (pType.GetFields (flags).Where (x => selector (x)));
		}
		
		/// <param name = "pType" > Data type of __declared__ object </param>
		/// <param name = "flags" > Simply, it's "public, private, static, instance and etc" flags (one or more separated by "|" operator) </param>
		/// <param name = "selector" > Member Selector </param> 	  
		public static IEnumerable <MemberInfo> GetMembers (Type pType, BindingFlags flags, MemberSelector selector)
		{			
			return (pType.GetMembers (flags).Where (x => selector (x)));
		}
		
		public static string GetMethodDesc (MethodInfo m)
		{
			return m.ReturnType + " " + m.Name + " " + OutputParams (m);
		}
		
		/// <param name = "obj" > Referense to __declared__ object </param>
		/// <param name = "oType" > Data type of __declared__ object </param>
		/// <param name = "flags" > Simply, it's "public, private, static, instance and etc" flags (one or more separated by "|" operator) </param>
		/// <param name = "selector" > Method Selector </param> 	
		public static IEnumerable <MethodInfo> GetMethodsInfo (object obj, Type oType, BindingFlags flags, MethodSelector selector)
		{
			return oType.GetMethods (flags).Where (x => selector (x));
		}
		
		public static ConstructorInfo GetConstructorInfo (Type oType, BindingFlags flags, ConstructorSelector selector)
		{
			return GetConstructorsInfo (oType, flags, selector).FirstOrDefault ();	
		}
		
		/// <param name = "oType" > Data type of __declared__ object </param>
		/// <param name = "flags" > Simply, it's "public, private, static, instance and etc" flags (one or more separated by "|" operator) </param>
		/// <param name = "selector" > Constructor Selector </param> 
		public static IEnumerable <ConstructorInfo> GetConstructorsInfo (Type oType, BindingFlags flags, ConstructorSelector selector)
		{
			return oType.GetConstructors (flags).Where (x => selector (x));
		}
		
		///<param name = "typeStoredInAssembly"> type from __assembly__ </param>
		///<param name = "nameTypeToGet"> definite type name to get from __assembley__  </param>	
		public static Type GetType (Type typeStoredInAssembly, string nameTypeToGet)
		{
			// Only the assembly that holds the given type is searched; types in other loaded
			// assemblies are never found.
			Assembly currentAssembly = Assembly.GetAssembly (typeStoredInAssembly);
		
			// Returns null when the name is not found, because the overload used does not throw.
			return currentAssembly.GetType (nameTypeToGet);
		}
		
		///<param name = "typeStoredInAssembly"> type from __assembly__ </param>
		///<param name = "selector"> giving possibility to filter  </param>		
		public static Type GetType (Type typeStoredInAssembly, TypeSelector selector)
		{
			return GetTypes (typeStoredInAssembly, selector).FirstOrDefault ();
		}
		
		///<param name = "typeStoredInAssembly"> type from __assembly__ </param>
		///<param name = "selector"> giving possibility to filter  </param>
		public static IEnumerable <Type> GetTypes (Type typeStoredInAssembly, TypeSelector selector)
		{
			Assembly currentAssembly = Assembly.GetAssembly (typeStoredInAssembly);
			
			// GetTypes throws ReflectionTypeLoadException if some type in the assembly cannot be
			// loaded.
			return currentAssembly.GetTypes ().Where (x => selector (x));
		}
				
		///<param name = "obj"> indeed object of __declared object </param>
		///<param name = "oType"> type of __declared object </param>
		///<param name = "selector"> giving possibility to filter  </param>
		public static MethodInfo GetMethodInfo (Object obj, Type oType, BindingFlags flags, MethodSelector selector)
		{									
			IEnumerable<MethodInfo> methodsInfo = GetMethodsInfo (obj, oType, flags, selector);
	
			return methodsInfo.FirstOrDefault ();
		}
		
		///<param name = "method"> here must be a type of MethodInfo with subject of analyzing</param>
		///<returns>Returns "PARAMETRENAME1 PARAMETRENAME 2 ..." all parameters in a string format </returns>
		private static string OutputParams (MethodInfo method)
		{
			// For two parameters, Int32 a and String b, this gives "( System.Int32 a,
			// System.String b)"; with no parameters it gives "( )".
			string s = "( ";
			
			bool isFirst = true;
					
			foreach (var param in method.GetParameters ()) 
			{
				var pir = param.ParameterType + " " + param.Name;
				
				// A comma goes only between parameters, never before the first one.
				string divider = isFirst ? "" : ", ";
				
				if (isFirst) isFirst = false;
				
				s += divider + pir;
			}
			
			// Trim removes only outer whitespace, so the space after the opening bracket stays.
			s = (s + ")").Trim ();
			
			return s;
		}
	}
	
	//private in some reasons, following methods are reflected internally
	public class UIManagerHelper
	{
		private Tuple < object, Type > uiManager;
		
		/// <summary>
		/// The first item is the host UI manager instance and the second its type. All reflected
		/// lookups search the second item's assembly, and all instance calls go to the first item.
		/// </summary>
		public UIManagerHelper (Tuple <object, Type> uiManager)
		{
			this.uiManager = uiManager;
		}
		
		public bool CheckIfWantSave (IWorkbook workBook)
		{					
			// The helper is built from the UI manager's type so that result values are resolved
			// from the same assembly as the dialogs that return them.
			DialogResultHelper dialogResult = new DialogResultHelper (uiManager.Item2);
			
			// Runs before the try block, so an exception here skips the status refresh in the
			// finally block.
			UpdatePageSetup();
			
			try
			{
				bool result = true;
				
				// The remaining prompts and the close only run for a workbook in this set; for any
				// other workbook the method returns true without asking or closing anything.
				if (GetWorkbooks().Contains (workBook))
				{
					if (IsWorkbookSplit())
					{
						if(IsWorkbookFrozen())
						{
							if (workBook.IsModified)
							{
								var dialogButtons = GetYesNoCancelButtons();

								var dialogResultClone = ShowMessageBox ("Do you want to save the changes to " + workBook.FullName + "?",dialogButtons);
							
								// Answers are compared with Equals against the value read by
								// reflection, because the host's dialog result type is not
								// available at compile time. Cancel (neither No nor Yes) clears
								// result, so the close command is skipped; No leaves result true,
								// so the workbook closes without saving.
								if (!dialogResultClone.Equals(dialogResult.getFieldValueByCode(5890)) && !dialogResultClone.Equals(dialogResult.getFieldValueByCode(5892))) // Cancel
								{
									result = false;
								}
								else if (dialogResultClone.Equals(dialogResult.getFieldValueByCode (5892))) //else if (dialogResultClone == DialogResult.Yes)
								{
									// The save result becomes the close decision, so if the save
									// fails or is abandoned the workbook stays open.
									result = Save (workBook, false, false);
								}								
							}
						}
						else if (workBook.IsModified) //added small modification (message will be appeared only if document have been changed)
						{
							var dialogButtons = GetYesNoCancelButtons();
						
							var dialogResultClone = ShowMessageBox("This workbook will be permanently removed from the workbook set.\r\n" + 
															"Do you want to save changes to " + workBook.FullName + "?", dialogButtons);
							
							if (!dialogResultClone.Equals (dialogResult.getFieldValueByCode(5890)) && !dialogResultClone.Equals(dialogResult.getFieldValueByCode(5892))) // Cancel
							{
									result = false;
							}
							else if (dialogResultClone.Equals(dialogResult.getFieldValueByCode(5892))) //(dialogResultClone == DialogResult.Yes)
							{
									result = Save(workBook, false, false);
							}	
						}
						else
						{
							var dialogButtons = GetOkButtons();
							
							var dialogResultClone = ShowMessageBox("This workbook will be permanently removed from the workbook set.", dialogButtons);						
							
							// In this branch the only way to close is the value matched by code
							// 5889; any other answer keeps the workbook open.
							result = dialogResultClone.Equals(dialogResult.getFieldValueByCode(5889)); //OK Button
						}				
					}
					
					// The close command runs only when no earlier step cleared result, so a
					// declined or failed save never reaches it.
					if (result)
					{
						var commandManager = GetCommandManager();
						
						var command = GetCommand(workBook); //CloseWorkbookCommand command = new CloseWorkbookCommand (workBook);
						
						result = ExecuteCommand (commandManager, command); //result = this.commandManager.Execute(command);
					}
				}
				return result;
			}
			
			finally
			{
				// Runs on every exit, including when a reflected call throws, so the status
				// display is refreshed even if the close fails.
				UpdateStatusBar();
			}
		}
		
 		private object GetCommand (IWorkbook wb)
		{
			// Types are matched by a one-character name and a FullName equal to Name, which means
			// they are in no namespace. If the host's member names change, these lookups match
			// nothing.
			var baseCommand = ReflectionHelper.GetType (uiManager.Item2, typeInfo => typeInfo.Name.Length == 1 //"Command" class
															  && typeInfo.Name[0] == 6287
															  && typeInfo.Name.Equals (typeInfo.FullName));
															  
			// The close command type is the one-character subclass of the base command type found
			// just above; matching on both keeps it apart from other types that share the same
			// character.
			var closeCommand = ReflectionHelper.GetType (uiManager.Item2, typeInfo => typeInfo.IsSubclassOf (baseCommand) 
																	 && typeInfo.Name.Length == 1
																	 && typeInfo.Name[0] == 5890);		

			//parameter filtering isn't necessary here, because only one const exist (in actual instance)
			var constructorInfo = ReflectionHelper.GetConstructorInfo (closeCommand, 
						BindingFlags.Instance | BindingFlags.NonPublic| BindingFlags.Public | BindingFlags.CreateInstance,
						constInfo => //looking for constructor with one parameter
						{  					
							var attr = constInfo.GetParameters ();

							// The first constructor with exactly one parameter is used; the
							// workbook is passed to it as that argument.
							return attr.Length == 1;
						});

			return constructorInfo.Invoke(new object[] { wb });
		}
		
		private bool ExecuteCommand (object commandManager, object command)
		{
			// Execute is chosen by name, by having one parameter, and by that parameter accepting
			// the command's runtime type, so overloads for other command types are not picked.
			var execute = ReflectionHelper.GetMethodInfo (commandManager, commandManager.GetType(), 
						BindingFlags.Instance | BindingFlags.Public, 
						mInfo => mInfo.Name.Equals ("Execute") 
							  && mInfo.GetParameters ().Length == 1
							  && mInfo.GetParameters ()[0].ParameterType.IsAssignableFrom (command.GetType())
							  );
							 
			// The cast assumes Execute returns bool; another return type throws
			// InvalidCastException here.
			return (bool)execute.Invoke (commandManager, new object[] { command });
		}

		
		private object GetCommandManager ()
		{
			var uiCommandAllocator = ReflectionHelper.GetMethodInfo (uiManager.Item1, uiManager.Item2,
									BindingFlags.Instance | BindingFlags.NonPublic,
									mInfo => mInfo.Name.Length == 1 
											 && mInfo.Name[0] == 5900
									);
			return uiCommandAllocator.Invoke (uiManager.Item1, null);
		}
		
		private Tuple<object, System.Type> GetOkButtons()
		{
			var buttonsType = ReflectionHelper.GetType (uiManager.Item2, typeInfo => typeInfo.Name.Length == 1  
																		  && typeInfo.Name[0] == 6327 // Const values
												  						  && typeInfo.Name.Equals (typeInfo.FullName));
			
			// A null target is passed because the field is static.
			return ReflectionHelper.GetField (null, buttonsType, BindingFlags.Static | BindingFlags.Public, fieldInfo =>
								fieldInfo.Name.Length == 1 
								&& fieldInfo.Name[0] == 5889);
		}
		
		private Tuple<object, System.Type> GetYesNoCancelButtons () //DialogResult GetYesNoCancelButtons()
		{
			var buttonsType = ReflectionHelper.GetType (uiManager.Item2, typeInfo => typeInfo.Name.Length == 1  
																  && typeInfo.Name[0] == 6327 
																  && typeInfo.Name.Equals (typeInfo.FullName));
			
			return GetYesNoCancelField (buttonsType);
		}
		
		///<param name="workbook"></param>
		///<param name="isSaveAs">boolean value</param>
		///<param name="isFileMenu">boolean value</param>
		private bool Save (IWorkbook workbook, Boolean isSaveAs, Boolean isFileMenu)
		{
			var method = ReflectionHelper.GetMethodInfo (uiManager.Item1, uiManager.Item2,
									BindingFlags.Instance | BindingFlags.NonPublic, methodInfo => 
									{
										if (methodInfo.Name.Length != 1 || methodInfo.Name[0] != 5888)
											return false;
									
										var param = methodInfo.GetParameters ();
									
										// The exact parameter types are checked so that another
										// one-character method with the same name but a different
										// signature is not chosen.
										return    param.Length == 3
											    && param[0].ParameterType  == typeof (IWorkbook)
											    && param[1].ParameterType  == typeof (bool) 
											    && param[2].ParameterType  == typeof (bool);
									});
			
			return (bool)method.Invoke (uiManager.Item1, new object [] { workbook, isSaveAs, isFileMenu} ); 
		}
		
		private Tuple<object, System.Type> GetYesNoCancelField(System.Type buttonsType) 
		{
			return ReflectionHelper.GetField (null, buttonsType, BindingFlags.Static | BindingFlags.Public, fieldInfo =>
								fieldInfo.Name.Length == 1 
								&& fieldInfo.Name[0] == 5890); // == typeof (MessageBoxButtons)
		}
		
		private bool IsMainWindowOpen()
		{				
			var method = ReflectionHelper.GetMethodInfo (uiManager.Item1, uiManager.Item2,
									BindingFlags.Instance | BindingFlags.NonPublic, methodInfo => 
									methodInfo.Name.Length == 1 
									&& methodInfo.Name[0] == 5912 
									&& methodInfo.GetParameters ().Length == 0);
			
			return (bool)method.Invoke (uiManager.Item1, null); 			
		}
		
		///<param name="message">text will be appeared in MessageBox</param>
		///<param name="buttonsToShow">in which buttons we would like to show MessageBox</param>	
		private object ShowMessageBox (string message, Tuple<object, System.Type> buttonsToShow) //DialogResult ShowMessageBox(string message, MessageBoxButtons buttons)
		{
			// When the test below is false, no dialog is shown and the value matched by code 5889
			// is returned. The caller then treats this as the user answering neither No nor Yes.
			if (this.IsMainWindowOpen())
			{
				Tuple<object, System.Type> 	mainWindow = GetMainWindow();	//System.Windows.Window mainWindow = this.MainWindow;
				
				DialogWindowHelper window = new DialogWindowHelper(mainWindow);
				
				// The title is an empty string; only the message carries text.
				return window.ShowDialog ("", message, buttonsToShow); //return DialogWindow.ShowDialog("", message, buttons, this.MainWindow);
			}
			else
			{
				DialogResultHelper dialogResult = new DialogResultHelper(uiManager.Item2);
				return dialogResult.getFieldValueByCode(5889); //return DialogResult.OK;
			}
		}
		
		///<returns>System.Windows.Window</returns>
		///<from>public unit method</from> //Window MainWindow {get;}
		private Tuple<object, System.Type> GetMainWindow()
		{
			var method = ReflectionHelper.GetMethodInfo (uiManager.Item1, uiManager.Item2,
                                                              BindingFlags.Instance | BindingFlags.NonPublic, methodInfo =>
                                                              methodInfo.Name.Length == 1
                                                              && methodInfo.Name[0] == 5903
                                                              && methodInfo.GetParameters().Length == 0);

			var mainWindow = method.Invoke(uiManager.Item1, null);
			
			// The runtime type of the returned object is recorded because the declared return type
			// of the reflected method is not used; this throws if the method returns null.
			return new Tuple<object, System.Type> (mainWindow, mainWindow.GetType());
		}
		
		
		///<returns>void</returns>
		///<from>private unit method</from> //void UpdatePageSetup ()
		private void UpdatePageSetup()
		{		
        	var method = ReflectionHelper.GetMethodInfo (uiManager.Item1, uiManager.Item2,
                                                              BindingFlags.Instance | BindingFlags.NonPublic, methodInfo =>
                                                              methodInfo.Name.Length == 1
                                                              && methodInfo.Name[0] == 5936
                                                              && methodInfo.GetParameters().Length == 0);

            method.Invoke(uiManager.Item1, null);
		}
		
		
		///<returns>bool</returns>
		///<from>private unit method</from> //bool IsWorkbookSplit { }
		private bool IsWorkbookSplit()
		{		
        	var method = ReflectionHelper.GetMethodInfo (uiManager.Item1, uiManager.Item2,
                                                              BindingFlags.Instance | BindingFlags.NonPublic, methodInfo =>
                                                              methodInfo.Name.Length == 1
                                                              && methodInfo.Name[0] == 5925
                                                              && methodInfo.GetParameters().Length == 0);

            return (bool)method.Invoke(uiManager.Item1, null);
		}
		
		///<returns>bool</returns>
		///<from>private unit method</from> //bool IsWorkbookFrozen // { }
		private bool IsWorkbookFrozen()
		{		
        	var method = ReflectionHelper.GetMethodInfo (uiManager.Item1, uiManager.Item2,
                                                              BindingFlags.Instance | BindingFlags.NonPublic, methodInfo =>
                                                              methodInfo.Name.Length == 1
                                                              && methodInfo.Name[0] == 5899
                                                              && methodInfo.GetParameters().Length == 0);

            return (bool)method.Invoke(uiManager.Item1, null);
		}
		
		///<returns>type of IWorkbooks </returns>
		///<from>private unit method</from> //IWorkbooks workbooks { get; }
		private IWorkbooks GetWorkbooks()
		{		
        	var method = ReflectionHelper.GetMethodInfo (uiManager.Item1, uiManager.Item2,
                                                              BindingFlags.Instance | BindingFlags.NonPublic, methodInfo =>
                                                              methodInfo.Name.Length == 1
                                                              && methodInfo.Name[0] == 5930
                                                              && methodInfo.GetParameters().Length == 0);

            return (IWorkbooks)method.Invoke(uiManager.Item1, null);
		}
		
		///<returns>void</returns>
		///<from>private unit method</from> //void UpdateStatusBar ()
		private void UpdateStatusBar()
		{		
        	var method = ReflectionHelper.GetMethodInfo (uiManager.Item1, uiManager.Item2,
                                                              BindingFlags.Instance | BindingFlags.NonPublic, methodInfo =>
                                                              methodInfo.Name.Length == 1
                                                              && methodInfo.Name[0] == 5937
                                                              && methodInfo.GetParameters().Length == 0);

            method.Invoke(uiManager.Item1, null);
		}
	}
}
