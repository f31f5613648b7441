/*
 * Shows a trial-limit dialog that reports how many of the allowed conversions have been used and
 * lets the user continue, activate, buy or read more. The constructor stores the used count and
 * calls SetUI, which fills the progress bar and texts and records whether the limit is reached.
 * Button and key handlers write the chosen action into dialogResult, which the caller can read
 * once the window closes. Turning the mouse wheel over the progress bar or its text calls
 * ExtendTrial, which asks Utility for a one-time extension and redraws the UI if it is granted.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using App.Core;
using DaldeLor.Helper;

namespace DaldeLor.WPF {
	/// <summary>
	/// Interaction logic for Trial.xaml
	/// </summary>
	public sealed partial class Trial : WindowBase
	{
		#region TrialDialogResult
		/// <summary>
		/// A few possible results that the trial window can return to the application.
		/// </summary>
		public enum TrialDialogResult {
			BuyNow,
			Activate,
			MoreInfo,
			Continue
		}
		#endregion

		/// <summary>
		/// Set by SetUI when the used count has reached the limit; window_Loaded reads it to focus
		/// the buy-now button instead of the continue button.
		/// </summary>
		private bool initNotLimited;

		/// <summary>
		/// Defaults to Continue, so closing the window without a handler setting it still reports
		/// Continue.
		/// </summary>
		public TrialDialogResult dialogResult = TrialDialogResult.Continue;


		public Trial(int trialAmountConverted)
		{
			Owner = UtilityWPF.GetProgressWindow();
			InitializeComponent();

			// The count must be stored before SetUI, which reads it to draw the bar and texts.
			TrialAmountConverted = trialAmountConverted;
			SetUI();
		}


		private int trialAmountConverted;
		public int TrialAmountConverted {
			get { return trialAmountConverted; }
			set { trialAmountConverted = value; }
		}

        #region SetUI
        private void SetUI() {
			// Clamps the bar so it never passes its maximum: with a limit of 10 and 14 conversions
			// used, it shows 10 of 10.
			if (TrialAmountConverted > Utility.MAXCONVERSIONS)
			{
				trialProgressBar.Maximum = Utility.MAXCONVERSIONS;
				trialProgressBar.Value = Utility.MAXCONVERSIONS;
			}
			else
			{
				trialProgressBar.Maximum = Utility.MAXCONVERSIONS;
				trialProgressBar.Value = TrialAmountConverted;
			}

			trialLimitText.Text = "sleck-tagger is limited to " + Utility.MAXCONVERSIONS + " conversions until registered.";

			// At or past the limit, the counter text is replaced by a limit-reached message and
			// only the buy-now button is bolded.
			if (Utility.MAXCONVERSIONS <= TrialAmountConverted)
			{
				trialProgressText.Text = "You've reached the limit!";
				trialProgressText.FontSize = 12;
				Title = StringLookup.GetString(1210);

				buyNowButton.FontWeight = FontWeights.Bold;
				initNotLimited = true;
			}
			else
			{
				trialProgressText.Text = TrialAmountConverted + " of " + Utility.MAXCONVERSIONS + " conversions have been used.";

				buyNowButton.FontWeight = FontWeights.Bold;
				continueButton.FontWeight = FontWeights.Bold;
			}		
		}
		#endregion

		#region Window Events
		private void window_PreviewKeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Escape)
			{
				dialogResult = TrialDialogResult.Continue;
				Close();
			}
		}

		private void btnContinue_Click(object sender, RoutedEventArgs e)
		{
			dialogResult = TrialDialogResult.Continue;
			Close();
		}

		private void btnActivate_Click(object sender, RoutedEventArgs e)
		{
			// Records Activate without closing the window.
			dialogResult = TrialDialogResult.Activate;
		}

		private void btnBuyNow_Click(object sender, RoutedEventArgs e)
		{
			Utility.StartProcessOnThread("http://www.softwarevendor.example/sleck-tagger/buy.html");
		}

		private void btnMoreInfo_Click(object sender, RoutedEventArgs e)
		{
			dialogResult = TrialDialogResult.MoreInfo;

			Utility.StartProcessOnThread("http://www.softwarevendor.example/sleck-tagger/index.html#TrialLimited");
		}

		private void window_Loaded(object sender, RoutedEventArgs e) {
			// Runs after layout, so keyboard focus lands on the emphasised button.
			if (initNotLimited)
        		Keyboard.Focus(buyNowButton);
        	else
        		Keyboard.Focus(continueButton);
		}
        #endregion
		
        public void ExtendTrial() {
        	// An extension is granted at most once; after that, the wheel handlers do nothing.
        	if (Utility.IsTrialExtended())
        		return;
        	else {
        		if (Utility.ExtendTrial() ) {
        			// Redraws from the stored count so the texts and bar match the extended state.
        			SetUI();
        			MessageBoxes.ShowWithCaption("sleck-tagger is limited to " + Utility.MAXCONVERSIONS + " until registered.  Your trial has been limited to this level for two weeks. ", "Extension Granted!");
	        	}
        	}
        }

        #region ProgressBar Events
        /// <summary>
        /// Both wheel handlers share ExtendTrial, so scrolling over either the bar or its text has
        /// the same effect.
        /// </summary>
        private void textBlockTrialProgress_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e) {
        	ExtendTrial();
		}
		
		private void progressBarTrial_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
		{
			ExtendTrial();
		}
		#endregion
	}
}
