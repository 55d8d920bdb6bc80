/*
 * A dialog that runs a multi-step license validation wizard. The step on screen is the form's
 * DataContext, and every control binds to it, so swapping the DataContext updates the header, main
 * content, help area and buttons together. Next asks the current step for approval and for its
 * successor, then pushes that successor. Back asks the step for approval, then pops. Push saves
 * the current step on a stack before replacing it, and Pop restores the most recent saved step.
 */
using Eto.Forms;
using Eto.Drawing;
using System.Collections.Generic;
using InstallLicense.Model;
using InstallLicense.ViewModels;
using Rhino.UI;
using System;

namespace InstallLicense.View
{
    public class ValidationWizardForm : Dialog, IValidationWizardController
    {
        /// <summary>
        /// Holds earlier steps, most recent on top. The step on screen is kept in DataContext, not
        /// in this stack.
        /// </summary>
        readonly Stack<BaseValidationStep> steps;

        public ValidationWizardForm(ValidateData data)
        {
            steps = new Stack<BaseValidationStep>();
            Data = data;
            Title = Localization.LocalizeString("License Validation", 429);
            Icon = Icon.FromResource("InstallLicense.wizard.ico");
            ClientSize = new Size(380, 400);
            Location = new Point(100, 100);
            Padding = new Padding(20, 20, 20, 10);
            Resizable = true;
            Minimizable = false;
            Maximizable = false;
            BackgroundColor = Colors.White;
            Menu = new MenuBar();

            Panel stepHelpPanel = new Panel();
            // One-way binding: whenever DataContext changes, the setter replaces the panel's
            // content with the step's help control. The null getter means nothing is written back
            // to the step.
            stepHelpPanel.BindDataContext(
                new DelegateBinding<Panel, Control>(null, (c, val) => c.Content = val),
                new DelegateBinding<BaseValidationStep, Control>(step => step.GetHelpContent()));
            Panel stepPanel = new Panel();
            // Captured by the binding below, so main content is rebuilt and OnShown is called only
            // when a different non-null step arrives, not when the same step is bound again.
            BaseValidationStep lastStep = null;
            stepPanel.BindDataContext(new DelegateBinding<Panel, BaseValidationStep>(null, (c, step) =>
            {
                if (step != null && step != lastStep)
                {
                    // MainContent exposes the current step's control outside the form.
                    c.Content = MainContent = step.GetMainContent();
                    step.OnShown();
                }
                lastStep = step;
            }), new DelegateBinding<BaseValidationStep, BaseValidationStep>(step => step));

            Label headerLabel = new Label
            {
                Font = SystemFonts.Bold(18),
                TextAlignment = TextAlignment.Center
            };
            headerLabel.BindDataContext((Label l) => l.Text, (BaseValidationStep step) => step.Title);

            Button backButton = new Button();
            // Back is hidden on the first step because the stack is then empty, even when that
            // step allows going back.
            backButton.BindDataContext(
                new DelegateBinding<Button, bool>(null, (c, val) => c.Visible = val),
                new DelegateBinding<BaseValidationStep, bool>(step => step.CanGoBack && steps.Count > 0));
            backButton.BindDataContext((Button b) => b.Text, (BaseValidationStep step) => step.BackButtonText);
            backButton.Click += BackClicked;

            NextButton = new Button();
            NextButton.BindDataContext((Button b) => b.Visible, (BaseValidationStep step) => step.CanGoNext);
            NextButton.BindDataContext((Button b) => b.Text, (BaseValidationStep step) => step.NextButtonText);
            NextButton.Click += NextClicked;

            // Shown in place of Next when the step cannot go forward, keeping at least 100 units
            // of width in that column.
            Panel nextSpacer = new Panel
            {
                MinimumSize = new Size(100, 0)
            };
            nextSpacer.BindDataContext(
                new DelegateBinding<Panel, bool>(null, (c, val) => c.Visible = val),
                new DelegateBinding<BaseValidationStep, bool>(step => !step.CanGoNext));

            Content = new TableLayout(
                new TableRow(new TableLayout(headerLabel, stepPanel)
                {
                    Padding = new Padding(0, 5),
                    Spacing = new Size(0, 10),
                })
                { ScaleHeight = true },
                new TableLayout(new TableRow(
                    stepHelpPanel,
                    null,
                    backButton,
                    new TableLayout(NextButton, nextSpacer)
                    )) { Spacing = new Size(5, 0) }
                )
            { Padding = new Padding(5) };

            // Pressing Enter in the dialog triggers NextClicked.
            DefaultButton = NextButton;

            // The controller is assigned before GetInitialStep and Push run, so both can already
            // reach this form.
            data.Controller = this;
            Push(data.GetInitialStep());
        }

        public Button NextButton { get; private set; }

        public ValidateData Data { get; private set; }

        public Control MainContent { get; private set; }

        void BackClicked(object sender, EventArgs e)
        {
            Util.DebugLine("Validation: Back button clicked");
            BaseValidationStep step = DataContext as BaseValidationStep;
            // The step's OnBackButtonClicked decides whether to leave. A false result keeps it on
            // screen.
            if (step != null && step.OnBackButtonClicked())
                Pop();
        }

        void NextClicked(object sender, EventArgs e)
        {
            Util.DebugLine("Validation: Next button clicked");
            BaseValidationStep step = DataContext as BaseValidationStep;
            if (step != null && step.OnNextButtonClicked())
            {
                // A null next step leaves the wizard on the current step.
                BaseValidationStep nextStep = step.GetNextStep();
                if (nextStep != null)
                {
                    Push(nextStep);
                }
            }
        }

        public void Pop()
        {
            // The step being left is not saved, so it is dropped. Stack.Pop throws on an empty
            // stack; the Back button's visibility rule keeps that from happening.
            DataContext = steps.Pop();
        }

        public void Hide()
        {
            Visible = false;
        }

        public void Push(BaseValidationStep step)
        {
            if (step == null)
                throw new ArgumentNullException("step");
            Util.DebugLine("Validation Step: {0}", step.Title);
            // Runs through Application.Invoke on the UI thread. The current step is pushed before
            // the new one becomes DataContext, so Back's steps.Count check already counts it when
            // the bindings refresh.
            Application.Instance.Invoke(() =>
            {
                var current = DataContext as BaseValidationStep;
                if (current != null) steps.Push(current);
                DataContext = step;
            });
        }
    }
}
