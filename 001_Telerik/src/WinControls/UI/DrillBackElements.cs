/*
 * Builds the navigation strip for a chart's drill levels. The strip either shows a breadcrumb, one
 * button per visited view, or a fixed home button and back button. Each button records the view
 * index it leads to. An IsLastButton element property, registered together with a state manager
 * factory, exposes "IsLastButton" and "IsRightToLeft" states that styling can target. The
 * container subscribes to the owner chart's CurrentViewIndexChanged event and rebuilds or trims
 * its buttons when the current view changes; it unsubscribes on disposal.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Telerik.Charting;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.Styles;
using Padding = System.Windows.Forms.Padding;

namespace Telerik.WinControls.UI
{
	/// <summary>
	/// Provides elements used for drill up/down navigation.
	/// </summary>
	public class DrillBackButton : LightVisualElement
	{
		/// <summary>
		/// Registered once in the static constructor, defaulting to false; a change affects
		/// display.
		/// </summary>
		public static RadProperty IsLastButtonProperty;

		private readonly int currentViewIndex;

		static DrillBackButton()
		{
			IsLastButtonProperty = RadProperty.Register(
				"IsLastButton", 
				typeof(bool), 
				typeof(DrillBackButton), 
				new RadElementPropertyMetadata(
					false, 
					ElementPropertyOptions.AffectsDisplay));
			// Ties this button type to a factory that adds the IsLastButton and right-to-left
			// states.
			ItemStateManagerFactoryRegistry.AddStateManagerFactory(
				new DrillBackButtonStateManagerFactory(IsLastButtonProperty),
				typeof(DrillBackButton));
		}

		/// <summary>
		/// currentViewIndex is the view the chart drills to when a breadcrumb button is clicked,
		/// and it never changes afterwards.
		/// </summary>
		public DrillBackButton(int currentViewIndex)
		{
			this.currentViewIndex = currentViewIndex;
		}

		protected override void InitializeFields()
		{
			base.InitializeFields();
			this.StretchHorizontally = false;
			this.Padding = new Padding(20, 0, 15, 0);
		}

		public virtual int CurrentViewIndex
		{
			get
			{
				return this.currentViewIndex;
			}
		}

		public virtual bool IsLastButton
		{
			get
			{
				return (bool)this.GetValue(DrillBackButton.IsLastButtonProperty);
			}
			set
			{
				this.SetValue(DrillBackButton.IsLastButtonProperty, value);
			}
		}
	}


	/// <summary>
	/// The back button in home/back mode. Its click handler calls DrillUp, not DrillToIndex, so its
	/// fixed index of 1 is not used for navigation.
	/// </summary>
	public class DrillBackSingleButton : DrillBackButton
	{
		public DrillBackSingleButton() : base(1)
		{
		}

		protected override void InitializeFields()
		{
			base.InitializeFields();			  
			this.Padding = new Padding(10, 0, 10, 0);
			// A blank placeholder for the theme's icon.
			this.Image = new System.Drawing.Bitmap(16, 16);
		}
	}

	public class DrillBackButtonStateManagerFactory : ButtonItemStateManagerFactory
	{
		private readonly RadProperty isLastButtonProp;

		public DrillBackButtonStateManagerFactory(RadProperty isLastButtonProp)
		{
			this.isLastButtonProp = isLastButtonProp;
		}

		protected override StateNodeBase CreateSpecificStates()
		{
			// Relies on the base factory returning a composite node, so the extra condition states
			// can be added to it.
			CompositeStateNode states = (CompositeStateNode)base.CreateSpecificStates();
			StateNodeBase secondLastButton = new StateNodeWithCondition(
				"IsLastButton",
				new SimpleCondition(this.isLastButtonProp, true));
			states.AddState(secondLastButton);

			StateNodeBase rightToLeft = new StateNodeWithCondition(
				"IsRightToLeft",
				new SimpleCondition(RadElement.RightToLeftProperty, true));
			states.AddState(rightToLeft);

			return states;
		}

		protected override void AddDefaultVisibleStates(ItemStateManager sm)
		{
			base.AddDefaultVisibleStates(sm);
			sm.AddDefaultVisibleState("IsLastButton");
		}
	}

	/// <summary>
	/// A view index of 0 makes a click in breadcrumb mode drill to the top view.
	/// </summary>
	public class DrillBackHomeButton : DrillBackButton
	{
		public DrillBackHomeButton() : base(0)
		{
		}
		
		protected override void InitializeFields()
		{
			base.InitializeFields();
			this.Padding = new Padding(0, 0, 13, 0);
			// A blank placeholder for the theme's icon.
			this.Image = new System.Drawing.Bitmap(16, 16);
		}
	}

	public class BreadcrumbDrillButtonsContainer : StackLayoutElement
    {
        #region Fields

		private DrillBackHomeButton homeButton;
		private readonly RadChartElement ownerChart;
		private DrillNavigationMode drillNavigationMode;
		private DrillBackSingleButton backButton;
        
        #endregion

        #region Creation

		public BreadcrumbDrillButtonsContainer(RadChartElement ownerChart)
		{
			this.ownerChart = ownerChart;
			this.ownerChart.CurrentViewIndexChanged += this.OwnerChart_CurrentViewIndexChanged;

			// A negative spacing pulls adjacent buttons 20 units closer than their own sizes.
			this.ElementSpacing = -20;
        }

        protected override void CreateChildElements()
        {
			base.CreateChildElements();
			
			this.CreateChildElementsInBreadcrumbMode();
        }

		protected virtual DrillBackHomeButton CreateHomeButton()
		{
			return new DrillBackHomeButton();
		}

		protected virtual DrillBackButton CreateButton(int currentViewIndex)
		{
			return new DrillBackButton(currentViewIndex);
		}

		protected override void DisposeManagedResources()
		{
			// Detaching the handler keeps the chart from calling into a disposed container.
			this.ownerChart.CurrentViewIndexChanged -= this.OwnerChart_CurrentViewIndexChanged;

			base.DisposeManagedResources();
		}

		#endregion

		#region Properties

		public DrillNavigationMode DrillNavigationMode
		{
			get
			{
				return this.drillNavigationMode;
			}
			set
			{
				// Setting the same mode again does nothing, so the current buttons are not
				// rebuilt.
				if (this.drillNavigationMode == value)
				{
					return;
				}

				this.drillNavigationMode = value;
				if(value == DrillNavigationMode.HomeBackButtons)
				{
					this.CreateChildElementsInNonBreadcrumbMode();
					return;
				}
				// Breadcrumb mode starts over with only the home button, so the chart is first
				// drilled back to the top to match it.
				this.ownerChart.Wrapper.DrillToTop();
            	this.CreateChildElementsInBreadcrumbMode();
            }
        }
		#endregion

		#region Drill Methods
		public virtual void DrillDown(int currentViewIndex)
		{
			//add children
			DrillBackButton child = this.CreateButton(currentViewIndex);
			this.Children.Add(child);
			child.Click += this.NavigationButton_Click;
		}

		private void NavigationButton_Click(object sender, EventArgs e)
		{
			// For example, with children [home(0), A(1), B(2)], clicking A drills to index 1 and
			// then removes B.
			DrillBackButton clickedButton = (DrillBackButton)sender;
			this.ownerChart.DrillToIndex(clickedButton.CurrentViewIndex);
			this.RemoveChildrenAfterCurentButton(clickedButton);
		}

		private void RemoveChildrenAfterCurentButton(DrillBackButton button)
		{
			// If the button is not a child, IndexOf returns -1 and every DrillBackButton child is
			// removed.
			int buttonIndex = this.Children.IndexOf(button);
			// Iterates backwards so each RemoveAt does not shift children that have not been
			// visited yet.
			for (int i = this.Children.Count - 1; i >= buttonIndex + 1; i--)
			{
				DrillBackButton child = this.Children[i] as DrillBackButton;
				if (child != null)
				{
					child.Click -= this.NavigationButton_Click;
					this.Children.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Treats a child's position as its view index, which holds while home sits at position 0
		/// and one button is added per level.
		/// </summary>
		private void RemoveChildrenAfterCurentIndex(int index)
		{
			for (int i = this.Children.Count - 1; i >= index + 1; i--)
			{
				DrillBackButton child = this.Children[i] as DrillBackButton;
				if (child != null)
				{
					child.Click -= this.NavigationButton_Click;
					this.Children.RemoveAt(i);
					this.UpdateLastButtonProperty();
				}
			}
		}

		#endregion

		#region Event handlers

		private void OwnerChart_CurrentViewIndexChanged(object sender, EventArgs e)
		{
			if(this.DrillNavigationMode == DrillNavigationMode.Breadcrumb)
			{
				// Drilling down from index 1 with children [home, A] appends the new button at
				// position 2, and nothing is trimmed. Going back from 2 to 1 with [home, A, B]
				// appends at position 3, then trims positions 3 and 2, leaving [home, A].
				DrillBackButton child = new DrillBackButton(this.ownerChart.Wrapper.CurrentViewIndex);
				// The view name labels the button; an empty name falls back to the chart title.
				child.Text = string.IsNullOrEmpty(this.ownerChart.View.ViewName)
								 ? this.ownerChart.TitleElement.Text
								 : this.ownerChart.View.ViewName;
				child.Click += this.NavigationButton_Click;
				this.Children.Add(child);
				this.RemoveChildrenAfterCurentIndex(this.ownerChart.Wrapper.CurrentViewIndex);
				this.UpdateLastButtonProperty();
				return;
			}
			// In home/back mode both buttons are flagged last at the top view, and the back button
			// is hidden there, since there is no level to go up to.
			this.homeButton.IsLastButton = this.ownerChart.Wrapper.CurrentViewIndex == 0;

			this.backButton.IsLastButton = this.ownerChart.Wrapper.CurrentViewIndex == 0;
			this.backButton.Visibility = this.ownerChart.Wrapper.CurrentViewIndex == 0 ? ElementVisibility.Hidden : ElementVisibility.Visible;
		}

		#endregion

		#region Helper methods

		private void UpdateLastButtonProperty()
		{
			for (int i = 0; i < this.Children.Count; i++)
			{
				DrillBackButton child = this.Children[i] as DrillBackButton;
				if (child != null)
				{
					// Only the final child is flagged, so styling marks the current breadcrumb.
					child.IsLastButton = i == this.Children.Count - 1;
				}
			}
		}

		private void CreateChildElementsInNonBreadcrumbMode()
		{
			this.Children.Clear();
			this.homeButton = this.CreateHomeButton();
			this.homeButton.IsLastButton = true;
			this.homeButton.Click += this.homeButton_Click;
			this.Children.Add(this.homeButton);

			this.backButton = new DrillBackSingleButton();
			this.backButton.Click += this.backButton_Click;
			this.Children.Add(this.backButton);

			// The flags end up depending on the current view index, so the mode can be switched
			// while the chart is drilled down.
			this.homeButton.IsLastButton = this.ownerChart.Wrapper.CurrentViewIndex == 0;
			this.backButton.IsLastButton = this.ownerChart.Wrapper.CurrentViewIndex == 0;
		}

		private void backButton_Click(object sender, EventArgs e)
		{
			// The index change that follows updates the buttons through
			// OwnerChart_CurrentViewIndexChanged.
			this.ownerChart.Wrapper.DrillUp();
		}

		private void homeButton_Click(object sender, EventArgs e)
		{
			this.ownerChart.Wrapper.DrillToTop();
		}

		private void CreateChildElementsInBreadcrumbMode()
		{
			this.Children.Clear();
			this.homeButton = this.CreateHomeButton();
			this.homeButton.IsLastButton = true;
			// Home shares the breadcrumb click handler, so clicking it drills to index 0 and
			// removes every later button.
			this.homeButton.Click += this.NavigationButton_Click;
			this.Children.Add(this.homeButton);
		}

        #endregion
    }
}
