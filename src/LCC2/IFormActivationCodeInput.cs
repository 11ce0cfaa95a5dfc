/*
 * Provides the shared base for dialogs in which the user enters an activation code that is
 * resolved into a license description. Subclasses supply the controls and the handlers for text
 * changes, a resolved license and a resolution error. Worker threads reach those handlers through
 * the three delegators, which post to the UI thread with BeginInvoke only while the dialog is
 * visible. SetActivationCode locks the input while a code is resolved, and the progress-window
 * hooks unlock it and rerun the text-changed handler. The inherited
 * FormWhichCanHaveELicensersAndLicenses overrides are sealed as empty methods or false answers.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;


namespace LCC2
{
	public abstract partial class IFormActivationCodeInput : FormWhichCanHaveELicensersAndLicenses
	{
		protected FormMain m_ParentForm;

		/// <summary>
		/// Owned by the dialog: managed disposal disposes it.
		/// </summary>
		protected LicenseGUIController m_ActualLicenseGUIController;
		
		/// <summary>
		/// Set by subclasses and returned by SolvedLicense; disposal only nulls it.
		/// </summary>
		unsafe protected LicenseDescription* m_LicenseDescription;
		
		private ActivationCodeSolvingDelegateType m_ActivationCodeSolvingDelegateType;
		
		private   SetLicenseDescriptionDelegateType m_SetLicenseDescriptionDelegateType;
		
		unsafe private ErrorOccuredWhileSolvingDelegateType m_ErrorOccuredWhileSolvingDelegateType;
		
		/// <summary>
		/// Starts true, so hasBeenCanceled reports a cancel unless a subclass clears it.
		/// </summary>
		protected bool m_Canceled;
		/// <summary>
		/// True while SetActivationCode has the input box disabled.
		/// </summary>
		protected bool m_InputLock;

		protected System.Windows.Forms.MaskedTextBox maskedTextBoxAC;
		protected System.Windows.Forms.Label labelText;
		
		/// <summary>
		/// Also called with null sender and arguments from the AC setter and from
		/// progressWindowClosed, so implementations must not use either.
		/// </summary>
		unsafe protected abstract void maskedTextBoxAC_TextChanged(object sender, System.EventArgs e);

		unsafe protected abstract void setLicenseDescription(LicenseDescription * inLicenseDescription, Boolean enableContinueButton);
		
		unsafe protected abstract void errorOccuredWhileSolving(LCC2Exception * inException, LicenseDescription * inLicenseDescription);
		
        /// <summary>
        /// Called from the base constructor before the derived constructor body runs. It must
        /// create maskedTextBoxAC and labelText, which the AC setter uses right away.
        /// </summary>
        protected abstract void InitializeComponent();

		unsafe public IFormActivationCodeInput(FormMain inParentForm, string inAC)
		{
			m_ParentForm = inParentForm;
			
			m_ActualLicenseGUIController = null;

			m_Canceled  = true;
			m_InputLock = false;

			bool success = false;
			try
			{
				this.InitializeComponent();

				m_SetLicenseDescriptionDelegateType      = new SetLicenseDescriptionDelegateType(this.setLicenseDescription);
				
				m_ActivationCodeSolvingDelegateType      = new ActivationCodeSolvingDelegateType(this.activationCodeSolvingStarted);
				
				m_ErrorOccuredWhileSolvingDelegateType   = new ErrorOccuredWhileSolvingDelegateType(this.errorOccuredWhileSolving);
				
				// Goes through the AC setter, so the subclass text-changed handler already runs
				// during construction.
				AC = inAC;
				
				success = true;
			}
			finally
			{
				if (!success)
				{
					base.Dispose(true);
				}
			}
		}

		protected sealed override void progressWindowFinished()
		{
			// Unlocks the input after a resolution finishes without clearing the code.
			SetActivationCode(true, false);
		}
		
		protected sealed override void progressWindowClosed()
		{   
			maskedTextBoxAC_TextChanged(null, null);
		}
		
        unsafe override protected void Dispose([MarshalAsAttribute(UnmanagedType.U1)] bool disposing)
		{
			// A finalizer call (disposing false) only drops the native pointer. Managed disposal
			// also disposes the controller and drops the delegates and the parent. Base disposal
			// runs in finally on both paths.
			if (disposing)
			{
				try
				{
					this.DisposeofManagedObjects();
				}
				finally
				{                                  
					base.Dispose(disposing);
				}
			}
			else
			{
				try
				{
					this.DisposeofNativeObjects();
				}
				finally
				{                                  
					base.Dispose(disposing);
				}
			}
		}
		
		unsafe private void DisposeofManagedObjects()
		{
			if (m_ActualLicenseGUIController != null)
			{                                                  
				m_ActualLicenseGUIController.Dispose();
				m_ActualLicenseGUIController = null;
			}
			
			m_ActivationCodeSolvingDelegateType    	= (ActivationCodeSolvingDelegateType)   null;

			m_ErrorOccuredWhileSolvingDelegateType  = (ErrorOccuredWhileSolvingDelegateType)null;
			
			m_SetLicenseDescriptionDelegateType     = (SetLicenseDescriptionDelegateType)   null;

			m_ParentForm							= null;

			// Ensures the managed path also clears the license pointer.
			this.DisposeofNativeObjects();
		}
		
		/// <summary>
		/// The license description is not owned by the dialog, so only the pointer is dropped.
		/// </summary>
		unsafe private void DisposeofNativeObjects()
		{
			m_LicenseDescription = null;
		}
		
		/// <summary>
		/// Unlocks (inEnable) or locks the activation code input while a code is resolved;
		/// inClear empties it.
		/// </summary>
		protected void SetActivationCode(Boolean inEnable, Boolean inClear)
		{
			m_InputLock = !inEnable;
			maskedTextBoxAC.Enabled = inEnable;
			
			if (inClear)
			{
				AC = "";
			}
		}
			
		/// <summary>
		/// The sealed overrides from here to event_KeyDown ignore their input, and the three
		/// queries among them answer false; sealing keeps subclasses from changing this.
		/// </summary>
		unsafe public sealed override void selectGrayELicenserGUIControllerBySerial(string inSerial)
		{
		}

		unsafe public sealed override void selectLicenseGUIMainFormController(LicenseGUIMainFormController inLicenseGUIMainFormController)
		{
		}

		unsafe public sealed override void selectELicenserGUIController(ELicenserGUIController inELicenserGUIController)
		{
		}

		unsafe public sealed override void focusELicenserListGUIController()
		{
		}
		
		unsafe public sealed override void copySerialOfSelectedELicenser()
		{
		}

		unsafe public sealed override void licenseDownloadRequest(ELicenserGUIController inELicenserGUIController, string inAC)
		{
		}

		unsafe public sealed override void licenseInitializationRequest(LicenseGUIController inLicenseGUIController)
		{
		}
		
		unsafe public sealed override void setItemDescription(string inValue)
		{
		}

		unsafe public sealed override Boolean isDragAndDropAllowed()
		{
			return false;
		}

		unsafe public sealed override Boolean shouldLicensesAreSelectable()
		{
			return false;
		}

		unsafe public sealed override Boolean shoudShowButtonsInController()
		{
			return false;
		}
		
		unsafe public sealed override void event_KeyDown(object sender, KeyEventArgs e)
		{
		}

		public void setText(string inText)
		{
			labelText.Text = inText;
		}
		
		// Handling the activationCodeSolving events ////////////////////////
		
		private delegate void ActivationCodeSolvingDelegateType();
		
		unsafe public void activationCodeSolvingStartedDelegator()
		{
			// Calls made while the dialog is hidden are dropped, which also avoids BeginInvoke on
			// a form whose handle may not exist.
			if (this.Visible)
			{
				this.BeginInvoke(m_ActivationCodeSolvingDelegateType);
			}
		}
		
		protected void activationCodeSolvingStarted()
		{
		}
		
		// Handling the selected License events /////////////////////////////
		
		unsafe private delegate void SetLicenseDescriptionDelegateType(LicenseDescription * inLicenseDescription, Boolean enableContinueButton);
		
		unsafe public void setLicenseDescriptionDelegator(LicenseDescription * inLicenseDescription, Boolean enableContinueButton)
		{
			if (this.Visible)
			{
				// BeginInvoke returns at once, so the license description must stay valid until
				// the UI thread runs setLicenseDescription.
				object[] args = new object[2];
				args[0] = (IntPtr) inLicenseDescription;
				args[1] = (Boolean) enableContinueButton;
				this.BeginInvoke(m_SetLicenseDescriptionDelegateType, args);
			}
		}
        
		unsafe public Boolean hasBeenCanceled()
		{
			return m_Canceled;
		}
		
		unsafe public LicenseDescription * SolvedLicense
		{
			get
			{
				return m_LicenseDescription;
			}
		}
		// Handling the AC string events ////////////////////////////////////
		
		private unsafe delegate void ErrorOccuredWhileSolvingDelegateType(LCC2Exception * inException, LicenseDescription * inLicenseDescription);
		
		/// <summary>
		/// Callable from any thread; dropped while the form is hidden. The handler runs later on the
		/// UI thread, so it gets a copy of the exception, which it frees.
		/// </summary>
		unsafe public void errorOccuredWhileSolvingDelegator(LCC2Exception * inException, LicenseDescription * inLicenseDescription)
		{
			if (this.Visible)
			{
				object[] args = new object[2];
				args[0] = (IntPtr) NativeFunctions.copyException(inException);
				// Unlike the exception, the license description pointer is passed as is and must
				// outlive the queued call.
				args[1] = (IntPtr) inLicenseDescription;
				this.BeginInvoke(m_ErrorOccuredWhileSolvingDelegateType, args);
			}
		}
		
		unsafe public string AC
		{
			get
			{
				return maskedTextBoxAC.Text;
			}
			set
			{
				maskedTextBoxAC.Text = value;
				
				// Runs the subclass handler on every assignment, including the clear in
				// SetActivationCode.
				this.maskedTextBoxAC_TextChanged(null, null);
			}
		}
	}
}
