using System;
using Excel = Microsoft.Office.Interop.Excel;
using System.Diagnostics;
using System.Reflection;
using System.Timers;
using Microsoft.Office.Core;
using Microsoft.Office.Tools.Ribbon;
using EvmeNex;

namespace SolsaVel
{
    /// <summary>
    /// Implements functions that should be run once the WorkingPaper is created and before it's destruction
    /// </summary>
    [Microsoft.VisualStudio.Tools.Applications.Runtime.StartupObjectAttribute(0)]
    [System.Security.Permissions.PermissionSetAttribute(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public sealed partial class ThisAddIn : Microsoft.Office.Tools.AddInBase
    {
        private System.Timers.Timer timerDynamicMenu;
        /// <summary>
        /// Initializes application specific variables
        /// </summary>
        public override void BeginInit()
        {
            StatPlusApp.Application = new SolsaVel.Table.ExcelApplication(Application);
            StatPlusApp.AppIsAddin = true;

            timerDynamicMenu = new System.Timers.Timer();
            timerDynamicMenu.AutoReset = false;
            timerDynamicMenu.Elapsed += TimerUpdateRibbonDynamicMenu;
            timerDynamicMenu.Interval = 200; //Ms
        }

        private void TimerUpdateRibbonDynamicMenu(object sender, ElapsedEventArgs e)
        {
            TryUpdateRibbonDynamicMenu();
        }

        private void TryUpdateRibbonDynamicMenu()
        {
            if (StatPlusApp.Application != null && RibbonMainTab.mainTab != null)
            {
                StatPlusApp.Application.UpdateRecent(true);
                StatPlusApp.Application.UpdateRecent(false);
            }
        }

        /// <summary>
        /// Raised when a new workbook is created and sets up some variables when the application is started
        /// </summary>
        /// <param name="Wb">The new workbook</param>
        private void ThisAddIn_NewWorkbook(Excel.Workbook Wb)
        {
            //Update dynamic menu if necessary
            //Only update if ribbon is shown and not already updated 3 times
            if (RibbonMainTab.RecentUpdateCounter < 4 &&  RibbonMainTab.mainTab != null)
            {
                this.timerDynamicMenu.Start();
            }
        }

        private void ThisAddIn_WindowActivate(Excel.Workbook Wb, Excel.Window Wn)
        {
            //Update ribbon control if hidden or smaller after e.g. full screen mode
            if (this.Application.ActiveWindow != null && RibbonMainTab.mainTab != null)
            {
                this.Application_WindowResize(null, this.Application.ActiveWindow);
            }

            //Update dynamic menu if necessary
            if (RibbonMainTab.mainTab != null)
            {
                this.timerDynamicMenu.Start();
            }
        }

        public static int getRibbonIconSize(RibbonControlSize sz)
        {
            return sz == RibbonControlSize.RibbonControlSizeLarge ? 32 : 16;
        }

        //Update size of ribbon controles
        private void Application_WindowResize(Excel.Workbook Wb, Excel.Window Wn)
        {
            if (RibbonMainTab.mainTab == null || Wn == null)
                return;

            //Compare ctrl width -> list list size
            double width = Wn.Width;
            bool ctrlSizeUpdated = false;
            RibbonControlSize newSizeLarge = width < 600 ? RibbonControlSize.RibbonControlSizeRegular : RibbonControlSize.RibbonControlSizeLarge;
            RibbonControlSize newSizeSmall = width < 650 ? RibbonControlSize.RibbonControlSizeRegular : RibbonControlSize.RibbonControlSizeLarge;
            RibbonControlSize newSizeSmall2 = width < 770 ? RibbonControlSize.RibbonControlSizeRegular : RibbonControlSize.RibbonControlSizeLarge;
            bool useShortLabels = width < 720;
            bool useLargeImageInMenus = width > 430; // <- update on changes in set resize-config

            foreach (var kvp in RibbonMainTab.ctrlsMain) //Main menu items
            {
                if (!(kvp.Key is RibbonMenu) || kvp.Value.Item2 == null)
                    continue;
                RibbonMenu ribbonMenu = kvp.Key as RibbonMenu;

                if (kvp.Value.Item2 is EvmeNex.UIReader.Model.Menu)
                {
                    EvmeNex.UIReader.Model.Menu menu = (EvmeNex.UIReader.Model.Menu)kvp.Value.Item2;
                    if ((menu.Label != menu.LabelShort) || (useLargeImageInMenus != ribbonMenu.ShowImage)) // Short/Long label neccessary
                    {
                        string label = EvmeNex.UIReader.LocalizationHelper.__(useShortLabels ? menu.LabelShort : menu.Label);
                        if (!ribbonMenu.Label.Equals(label))
                            ribbonMenu.Label = label;

                        if (ribbonMenu.ShowImage != useLargeImageInMenus) //Do not update image if shortLabel (ar filter custom colors..)
                            ribbonMenu.ShowImage = useLargeImageInMenus;
                    }
                }

                if (ribbonMenu.ControlSize != newSizeLarge)
                {
                    ribbonMenu.ControlSize = newSizeLarge;
                    ribbonMenu.Image = EvmeNex.UIHelper.getResourceImageForCmd(kvp.Value.Item1, getRibbonIconSize(newSizeLarge), friendlyFail: true);
                }
            }
            RibbonControlSize newSz;
            foreach (var kvp in RibbonMainTab.ctrlsExtra)
            {
                newSz = kvp.Value.Item2 == 1 ? newSizeSmall : newSizeSmall2;
                if (kvp.Key is RibbonMenu)
                    {
                        RibbonMenu ribbonMenu = (RibbonMenu)kvp.Key;
                        if (ribbonMenu.ControlSize != newSz || useLargeImageInMenus != ribbonMenu.ShowImage)
                        {
                            ctrlSizeUpdated = true;
                            ribbonMenu.ControlSize = newSz;
                            ribbonMenu.Image = EvmeNex.UIHelper.getResourceImageForCmd(kvp.Value.Item1, getRibbonIconSize(newSz), friendlyFail: true);
                            if (ribbonMenu.ShowImage != useLargeImageInMenus)
                                ribbonMenu.ShowImage = useLargeImageInMenus;
                        }
                    }
                else if (kvp.Key is RibbonButton)
                    {
                        RibbonButton button = (RibbonButton)kvp.Key;
                        if (button.ControlSize != newSz || useLargeImageInMenus != button.ShowImage)
                        {
                            button.ControlSize = newSz;
                            button.Image = EvmeNex.UIHelper.getResourceImageForCmd(kvp.Value.Item1, getRibbonIconSize(newSz), friendlyFail: true);
                            if (button.ShowImage != useLargeImageInMenus)
                                button.ShowImage = useLargeImageInMenus;
                        }
                    }
            }

            //Are there any ?
            if (ctrlSizeUpdated)
            {
                this.timerDynamicMenu.Start();
            }
        }

        private static void OutPutObject(object obj, Type pType, string padding = "")
        {
            foreach (var field in pType.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.FieldType.IsPrimitive || field.FieldType == typeof(decimal) || field.FieldType == typeof(string))
                {
                    Trace.WriteLine(String.Format(padding + "{0}: {1}", field.Name, field.GetValue(obj)));
                }
                else if (field.FieldType.IsClass)
                {
                    OutPutObject(field.GetValue(obj), field.FieldType, padding + "    ");
                }
            }
        }

        /// <summary>
        /// Subscribes the Excel events that refresh the ribbon
        /// </summary>
        private void ThisAddIn_Startup(object sender, EventArgs e)
        {
            this.Application.NewWorkbook += new Excel.AppEvents_NewWorkbookEventHandler(ThisAddIn_NewWorkbook);
            this.Application.WindowActivate += new Excel.AppEvents_WindowActivateEventHandler(ThisAddIn_WindowActivate);
            this.Application.WindowResize += new Excel.AppEvents_WindowResizeEventHandler(Application_WindowResize);
        }

        /// <summary>
        /// Used for deinitialization activities
        /// </summary>
        private void ThisAddIn_Shutdown(object sender, EventArgs e)
        {
            RibbonMainTab.mainTab = null; //Stop Ribbon Updater

            if (timerDynamicMenu != null)
            {
                timerDynamicMenu.Stop();
            }

            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
        }

        #region VSTO generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InternalStartup()
        {
            this.Startup += new System.EventHandler(ThisAddIn_Startup);
            this.Shutdown += new System.EventHandler(ThisAddIn_Shutdown);
        }
        #region Generated Initialization Code
        internal Microsoft.Office.Tools.CustomTaskPaneCollection CustomTaskPanes;
        internal Microsoft.Office.Tools.SmartTagCollection VstoSmartTags;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "11.0.0.0")]
        internal Microsoft.Office.Interop.Excel.Application Application;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "11.0.0.0")]
        private object missing = Type.Missing;
        
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "11.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void Initialize()
        {
            base.Initialize();
            Application = this.GetHostItem<Microsoft.Office.Interop.Excel.Application>(typeof(Microsoft.Office.Interop.Excel.Application), "Application");
            Globals.ThisAddIn = this;
            System.Windows.Forms.Application.EnableVisualStyles();
            this.InitializeCachedData();
            this.InitializeControls();
            this.InitializeComponents();
            this.InitializeData();
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "11.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void FinishInitialization()
        {
            this.InternalStartup();
            this.OnStartup();
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "11.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void InitializeDataBindings()
        {
            this.BeginInitialization();
            this.BindToData();
            this.EndInitialization();
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "11.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private void InitializeCachedData()
        {
            if ((this.DataHost == null))
            {
                return;
            }
            if (((Microsoft.Office.Tools.ICachedDataProvider)(this.DataHost)).IsCacheInitialized)
            {
                ((Microsoft.Office.Tools.ICachedDataProvider)(this.DataHost)).FillCachedData(this);
            }
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "11.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private void InitializeData()
        {
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "11.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private void BindToData()
        {
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private void StartCaching(string MemberName)
        {
            ((Microsoft.Office.Tools.ICachedDataProvider)(this.DataHost)).StartCaching(this, MemberName);
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private void StopCaching(string MemberName)
        {
            ((Microsoft.Office.Tools.ICachedDataProvider)(this.DataHost)).StopCaching(this, MemberName);
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool IsCached(string MemberName)
        {
            return ((Microsoft.Office.Tools.ICachedDataProvider)(this.DataHost)).IsCached(this, MemberName);
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "11.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private void BeginInitialization()
        {
            this.BeginInit();
            this.CustomTaskPanes.BeginInit();
            this.VstoSmartTags.BeginInit();
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "11.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private void EndInitialization()
        {
            this.VstoSmartTags.EndInit();
            this.CustomTaskPanes.EndInit();
            this.EndInit();
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "11.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private void InitializeControls()
        {
            this.CustomTaskPanes = Globals.Factory.CreateCustomTaskPaneCollection(null, null, "CustomTaskPanes", "CustomTaskPanes", this);
            this.VstoSmartTags = Globals.Factory.CreateSmartTagCollection(null, null, "VstoSmartTags", "VstoSmartTags", this);
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "11.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private void InitializeComponents()
        {
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool NeedsFill(string MemberName)
        {
            return ((Microsoft.Office.Tools.ICachedDataProvider)(this.DataHost)).NeedsFill(this, MemberName);
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "11.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void OnShutdown()
        {
            this.VstoSmartTags.Dispose();
            this.CustomTaskPanes.Dispose();
            base.OnShutdown();
        }
        #endregion
        #endregion
    }
    #region Globals class
    [System.Diagnostics.DebuggerNonUserCode()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "11.0.0.0")]
    internal sealed class Globals
    {
        private Globals()
        {
        }
        private static ThisAddIn _ThisAddIn;
        internal static ThisAddIn ThisAddIn
        {
            get
            {
                return _ThisAddIn;
            }
            set
            {
                if ((_ThisAddIn == null))
                {
                    _ThisAddIn = value;
                }
                else
                {
                    throw new System.NotSupportedException();
                }
            }
        }
        private static Microsoft.Office.Tools.Excel.ApplicationFactory _factory;
        internal static Microsoft.Office.Tools.Excel.ApplicationFactory Factory
        {
            get
            {
                return _factory;
            }
            set
            {
                if ((_factory == null))
                {
                    _factory = value;
                }
                else
                {
                    throw new System.NotSupportedException();
                }
            }
        }
        private static ThisRibbonCollection _ThisRibbonCollection;
        internal static ThisRibbonCollection Ribbons
        {
            get
            {
                if ((_ThisRibbonCollection == null))
                {
                    _ThisRibbonCollection = new ThisRibbonCollection(_factory.GetRibbonFactory());
                }
                return _ThisRibbonCollection;
            }
        }
    }
    #endregion
}
