using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Interop;
using System.Runtime.InteropServices;

namespace DaldeLor.WPF
{
    /// <summary>
    /// This class renders a transparent window so that we can enable overlaying of content on top of other
    /// input controls.  The .Net framework does not support a sort of z-order of input controls since the native controls
    /// handle input directly and are therefore always above non-native controls.
    /// </summary>
    /// <remarks>
    /// This class is designed to be used as the parent node of contents which will over-lap other parts of the
    /// user interface.
    /// </remarks>
    public sealed class FolderPickerDialogOverlay : Decorator
    {
        /// <summary>
        /// The window exists from construction but is shown only from OnRender. OnRender treats it
        /// not being Visible as the cue to show it and attach it to the dialog.
        /// </summary>
        public FolderPickerDialogWinForm transparentInputWindow = new FolderPickerDialogWinForm();

        /// <summary>
        /// Null until the first OnRender assigns it. The key and mouse handlers dereference it, so
        /// they rely on rendering having happened first.
        /// </summary>
        private FolderPickerDialog parentWindow;
        /// <summary>
        /// Vertical distance from the dialog's top edge to the top of its content. With a 600-high
        /// window, 562-high content and an 8 side border, it is 600 − 562 − 8 = 30.
        /// </summary>
        private double parentHeight;
        /// <summary>
        /// Half the width difference between dialog and content, used as the side frame thickness.
        /// An 816-wide window with 800-wide content gives 8.
        /// </summary>
        private double windowBorderMargin;
        private bool tabKeyHandled;
        private bool shiftTabKeyHandled;

        /// <summary>
        /// Constructor
        /// </summary>
        public FolderPickerDialogOverlay()
        {
            // Wired here because the window exists already. The dialog is not known until the
            // first render.
            this.transparentInputWindow.PreviewMouseDown += new MouseButtonEventHandler(this.transparentInputWindow_PreviewMouseDown);
            this.transparentInputWindow.PreviewKeyUp += new KeyEventHandler(transparentInputWindow_PreviewKeyUp);
        }

        /// <summary>
        /// Event handler for Up keys pressed when the transparent input window has keyboard focus.
        /// </summary>
        /// <param name="sender">The TransparentInputWindow firing the keyboard event.</param>
        /// <param name="e">The keyboard event to be handled.</param>
        /// <remarks>
        /// This event handler handles the Escape, Tab, and Shift-Tab key events.  If the Escape key is pressed then
        /// the modal parent window will be closed (similar to the default behavior when the Escape key is pressed).
        /// If the Tab key is pressed then the focus may be moved to a button of the modal parent window.
        /// </remarks>
        void transparentInputWindow_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Pressing the Escape key should close the dialog box and return focus to the modal parent window.
            if (e.Key == Key.Escape)
            {
                // Setting DialogResult closes a window shown with ShowDialog. On a window not
                // shown modally, WPF throws InvalidOperationException.
                this.parentWindow.DialogResult = false;
            }

            // Pressing the Tab key moves focus to a Control in the modal parent window.
            if (e.Key == Key.Tab
               && Keyboard.Modifiers != ModifierKeys.Shift)
            {
                if (this.tabKeyHandled == true)
                {
                    // set the Handled property to True to prevent this event from being forwarded to the parent again
                    e.Handled = true;
                    // Cleared before moving focus, so one Tab produces only one jump to the
                    // button.
                    this.tabKeyHandled = false;
                    Keyboard.Focus(this.parentWindow.SelectFolderButton);
                }
            }
            else if (e.Key == Key.Tab
                    && Keyboard.Modifiers == ModifierKeys.Shift)
            {
                // Shift+Tab resets the flag, so a reverse traversal never triggers the forward
                // jump.
                this.tabKeyHandled = false;
            }

            // Repacing default buttons with our own code.  The default buttons have the ability to move focus to a non-visible control
            // which means even the modal parent window can't always regain focus by manually moving focus to itself.  By the best way
            // to solve this issue is to dis-allow focus from moving to any invisible controls and manually activate our default 
            // behavior when the default keys are pressed - Alt+O and Alt+N.
            if (e.SystemKey == Key.O
                && Keyboard.Modifiers == ModifierKeys.Alt)
            {
                // With Alt held, WPF reports the letter in SystemKey while Key is Key.System,
                // which is why SystemKey is tested. Invoking through the automation peer raises
                // Click as a real press would, so the dialog's own button handler runs.
                ButtonAutomationPeer buttonPeer = new ButtonAutomationPeer(this.parentWindow.SelectFolderButton);
                IInvokeProvider invokeProv = buttonPeer.GetPattern(PatternInterface.Invoke) as IInvokeProvider;
                invokeProv.Invoke();
            }

            if (e.SystemKey == Key.N
                && Keyboard.Modifiers == ModifierKeys.Alt)
            {
                ButtonAutomationPeer buttonPeer = new ButtonAutomationPeer(this.parentWindow.CancelButton);
                IInvokeProvider invokeProv = buttonPeer.GetPattern(PatternInterface.Invoke) as IInvokeProvider;
                invokeProv.Invoke();
            }
        }

        /// <summary>
        /// Attached to the dialog itself; it mirrors the overlay's Tab handling using
        /// shiftTabKeyHandled.
        /// </summary>
        void parent_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab
                && Keyboard.Modifiers != ModifierKeys.Shift)
            {
                if (shiftTabKeyHandled == true)
                {
                    // set the Handled property to True to prevent this event from being forwarded to the parent again
                    e.Handled = true;
                    shiftTabKeyHandled = false;
                }
            }
            else if (e.Key == Key.Tab
                && Keyboard.Modifiers == ModifierKeys.Shift)
            {
                // when the sequence goes in reverse reset the shiftTabKeyHandled variable
                this.shiftTabKeyHandled = false;
            }
        }

        /// <summary>
        /// Clicking the overlay hands focus back to the dialog that owns it.
        /// </summary>
        void transparentInputWindow_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // This makes sure the parent window gets focus when the user clicks away, back in our app.
            this.parentWindow.Focus();
        }

        /// <summary>
        /// Updates the size and position of the input-transparent window when the location and/or layout size has changed.
        /// </summary>
        /// <param name="sizeInfo"></param>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            // Layout is updated by the base call first, then the overlay is moved so it tracks
            // every size change of the decorator.
            base.OnRenderSizeChanged(sizeInfo);
            this.updateTransparentInputWindowLocation();
        }

        /// <summary>
        /// Makes sure the Transparent Input Window is visible when this Decorator control is rendered (drawn).
        /// </summary>
        /// <param name="drawingContext"></param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            // This block runs only while the overlay is not Visible. Showing it, finding the
            // dialog and wiring the handlers happen together here.
            if (transparentInputWindow.Visibility != Visibility.Visible)
            {
                // Positioning looks up the dialog on its own, so it can run before parentWindow is
                // assigned.
                this.updateTransparentInputWindowLocation();
                this.transparentInputWindow.Show();

                // get the parent window of this control so we can follow the window when positioned on the screen
                this.parentWindow = this.GetWindowFromParents(this);

                // add an event handler to update the position of the transparent window when the parent window moves
                this.transparentInputWindow.Owner = this.parentWindow;
                // Owner keeps the overlay above the dialog and minimizes it with the dialog. Owned
                // windows do not move with their owner, so LocationChanged repositions it.
                this.parentWindow.LocationChanged += new EventHandler(parent_LocationChanged);

                // add an event handler to the modal Parent window for the Tab and/or Shift keys.
                this.parentWindow.PreviewKeyUp += new KeyEventHandler(parent_PreviewKeyUp);
            }
        }

        /// <summary>
        /// Updates the position, size, and visibility of the transparent input window when the loctaion/size changes.
        /// </summary>
        /// <param name="sender">The parent node firing the event.</param>
        /// <param name="e">The event being fired.</param>
        private void parent_LocationChanged(object sender, EventArgs e)
        {
            this.updateTransparentInputWindowLocation();
        }

        /// <summary>
        /// Gets the parent window that is containing this control.
        /// </summary>
        /// <param name="element">The child element to find the firts instance of a parent window.</param>
        /// <returns>Returns the first parent window of this control.</returns>
        private FolderPickerDialog GetWindowFromParents(DependencyObject element)
        {
            // Walks visual parents first. When the visual chain ends, it continues through the
            // logical Parent, which is how the root Window is reached. If the chain runs out
            // without a FolderPickerDialog, it throws ApplicationException.
            DependencyObject parentWindow = VisualTreeHelper.GetParent(element);
            if (parentWindow == null)
            {
                FrameworkElement parentControl = element as FrameworkElement;
                if (parentControl != null)
                {
                    if (parentControl is FolderPickerDialog)
                    {
                        return parentControl as FolderPickerDialog;
                    }
                    else if (parentControl.Parent != null)
                    {
                        return this.GetWindowFromParents(parentControl.Parent);
                    }
                }
                throw new ApplicationException("Failed to find a window in the Visual Tree.  Element: " + element.ToString());
            }
            return this.GetWindowFromParents(parentWindow);
        }

        /// <summary>
        /// Gets the screen location of this control and positions the transparent input window appropriately.
        /// </summary>
        private void updateTransparentInputWindowLocation()
        {
            var parentWindow = this.GetWindowFromParents(this);

            var parentContent = parentWindow.Content as FrameworkElement;

            var layoutSlot = LayoutInformation.GetLayoutSlot(this);

            this.windowBorderMargin = (parentWindow.ActualWidth - parentContent.ActualWidth) / 2;

            this.parentHeight = parentWindow.ActualHeight - parentContent.ActualHeight - this.windowBorderMargin;

            // While maximized, Window.Left and Top hold the restored position. The origin is
            // therefore taken from the screen containing that point. Window positions are in WPF
            // units and screens in device pixels, so both are converted with the window's scaling.
            if (parentWindow.WindowState != WindowState.Maximized)
            {
                transparentInputWindow.Left = parentWindow.Left + layoutSlot.Left + parentWindow.borderMainBorder.Margin.Left;
                transparentInputWindow.Top = parentWindow.Top + layoutSlot.Top + parentHeight;
            }
            else
            {
                CompositionTarget target = PresentationSource.FromVisual(parentWindow).CompositionTarget;
                Point restored = target.TransformToDevice.Transform(new Point(parentWindow.Left, parentWindow.Top));
                var ptScreen = System.Windows.Forms.Screen.FromPoint(new System.Drawing.Point((int)restored.X, (int)restored.Y));

                if (ptScreen != null)
                {
                    Point screenOrigin = target.TransformFromDevice.Transform(new Point(ptScreen.Bounds.Left, ptScreen.Bounds.Top));
                    transparentInputWindow.Left = screenOrigin.X + layoutSlot.Left + parentWindow.borderMainBorder.Margin.Left;
                    transparentInputWindow.Top = screenOrigin.Y + layoutSlot.Top + parentHeight;
                }
                else
                {
                    transparentInputWindow.Left = layoutSlot.Left + parentWindow.borderMainBorder.Margin.Left;
                    transparentInputWindow.Top = layoutSlot.Top + parentHeight;
                }
            }

            // The overlay always takes the size of the decorator's layout slot, in WPF units.
            transparentInputWindow.Width = layoutSlot.Width;
            transparentInputWindow.Height = layoutSlot.Height;
        }

        /// <summary>
        /// Maps a point in relativeTo to screen pixels in steps: visual to root, the root's
        /// transform and offset, device pixels, then client to screen. relativeTo must be shown in
        /// an HwndSource, otherwise source is null.
        /// </summary>
        public Point TransformToScreen(Point point, Visual relativeTo)
        {
            HwndSource source = PresentationSource.FromVisual(relativeTo) as HwndSource;

            Visual root = source.RootVisual;

            // Transform the point from the visual to the root.
            GeneralTransform transformToRoot = relativeTo.TransformToAncestor(root);
            Point transformPoint = transformToRoot.Transform(point);

            // Transforming to Device as they could have used system scaling.            
            Matrix matrix = Matrix.Identity;

            Transform transform = VisualTreeHelper.GetTransform(root);
            if (transform != null)
            {
                matrix = Matrix.Multiply(matrix, transform.Value);
            }

            var offset = VisualTreeHelper.GetOffset(root);
            matrix.Translate(offset.X, offset.Y);

            Point ptCurrentPos = matrix.Transform(transformPoint);

            // Transform from WPF units to device pixels
            ptCurrentPos = source.CompositionTarget.TransformToDevice.Transform(ptCurrentPos);

            POINT Pos = new POINT();
            // Rounds half away from zero, so 2.5 becomes 3 and −2.5 becomes −3. A plain cast would
            // truncate toward zero.
            Pos.x = (int)((0 < ptCurrentPos.X) ? ptCurrentPos.X + 0.5 : ptCurrentPos.X - 0.5);
            Pos.y = (0 < ptCurrentPos.Y) ? (int)(ptCurrentPos.Y + 0.5) : (int)(ptCurrentPos.Y - 0.5);

            transparentInputWindow.hostedControl.PointToScreen(new System.Drawing.Point(Pos.x, Pos.y));

            // POINT is a class marshaled [In, Out], so ClientToScreen writes the screen
            // coordinates back into Pos.
            ClientToScreen(source.Handle, Pos);

            return new Point(Pos.x, Pos.y);
        }

        /// <summary>
        /// Sequential layout of two ints matches the Win32 POINT the native call reads and writes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public sealed class POINT
        {
            public int x;
            public int y;
            public POINT()
            {

            }
        }

        [DllImport("User32", CharSet = CharSet.Auto, SetLastError = true, ExactSpelling = true)]
        static extern int ClientToScreen(IntPtr hWnd, [In, Out] POINT pt);
    }
}
