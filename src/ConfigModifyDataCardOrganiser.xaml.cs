/*
 * Arranges rule cards in the spMDCardArranger panel, showing an introduction panel when no cards
 * exist and the cards otherwise. Each card's Tag holds the hash code of the rule it was built
 * from, and removing, renumbering and reordering all find cards by matching that Tag. After each
 * add, remove or reorder, ResetNavigationButtons recomputes which card is first and last so each
 * card can set its move buttons. The intro panel's create and library requests are forwarded
 * through this control's own events. SetTotalADFMemory has to be called before cards are built for
 * them to get the value.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using NGSolutionGlobals;

namespace NGConfigTabContent
{
    public partial class ConfigModifyDataCardOrganiser : UserControl
    {
        public event CreateNewRuleDelegate OnCreateNewRule;
        public delegate void CreateNewRuleDelegate();

        public event AddRuleFromLibDelegate OnAddRuleFromLib;
        public delegate void AddRuleFromLibDelegate();

        /// <summary>
        /// Passed to a card only when the card is built in BuildRuleCard.
        /// </summary>
        double _TotalADFMemory;

        public ConfigModifyDataCardOrganiser()
        {
            this.InitializeComponent();
            GenerateEventHandlers();
        }

        private void GenerateEventHandlers()
        {
            this.ADFIntroPanel.OnCreateNewRule += new ConfigADFIntroduction.CreateNewRuleDelegate(ADFIntroPanel_OnCreateNewRule);
            this.ADFIntroPanel.OnAddRuleFromLib += new ConfigADFIntroduction.AddRuleFromLibDelegate(ADFIntroPanel_OnAddRuleFromLib);
        }

        /// <summary>
        /// Re-raises the intro panel's request; the null check means nothing happens when no
        /// handler is attached.
        /// </summary>
        void ADFIntroPanel_OnCreateNewRule()
        {
            if (this.OnCreateNewRule != null)
                this.OnCreateNewRule();
        }

        /// <summary>
        /// Same forwarding as above, for adding a rule from the library.
        /// </summary>
        void ADFIntroPanel_OnAddRuleFromLib()
        {
            if (this.OnAddRuleFromLib != null)
                this.OnAddRuleFromLib();
        }

        #region Exposed Methods

        /// <summary>
        /// Unlike RemoveRuleCard, this does not bring back the introduction panel; callers call
        /// ShowRuleInstructions themselves when needed.
        /// </summary>
        public void ClearAllCards()
        {
            this.spMDCardArranger.Children.Clear();
        }

        public void ShowRuleInstructions()
        {
            this.ADFIntroPanel.Visibility = Visibility.Visible;
        }

        public void HideRuleInstructions()
        {
            this.ADFIntroPanel.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The new card is appended at the end, so navigation flags are recomputed to stop the
        /// previous last card from counting as last.
        /// </summary>
        public void CreateNewDataCard(ADFRule NewRuleCardObject, int CardNumber)
        {
            if (this.ADFIntroPanel.Visibility == Visibility.Visible)
                this.HideRuleInstructions();

            this.spMDCardArranger.Children.Add(BuildRuleCard(NewRuleCardObject, CardNumber));
            ResetNavigationButtons();
        }

        private ConfigModifyDataCard BuildRuleCard(ADFRule RuleObject, int CardNumber)
        {
            ConfigModifyDataCard _DataCard = new ConfigModifyDataCard();
            _DataCard.LoadADFRule(RuleObject, CardNumber);
            // RemoveRuleCard, UpdateRuleNumber and ReOrderADFCards match against this Tag to find
            // the card.
            _DataCard.Tag = RuleObject.GetHashCode();
            _DataCard.SetTotalADFMemory(this._TotalADFMemory);
            return _DataCard;
        }

        public void RemoveRuleCard(int RuleHashCode)
        {
            foreach (UIElement _Element in this.spMDCardArranger.Children)
            {
                if (Convert.ToInt32((_Element as ConfigModifyDataCard).Tag) == RuleHashCode)
                {
                    this.spMDCardArranger.Children.Remove(_Element);
                    // Leaving the loop right after Remove is needed because changing the children
                    // while enumerating them would break the enumerator on its next step.
                    break;
                }
            }

            this.ResetNavigationButtons();
            
            // Once the last card is gone, the introduction panel returns.
            if (this.spMDCardArranger.Children.Count == 0)
            {
                this.ShowRuleInstructions();
            }
        }

        public void BringCardToView(int index)
        {
            // Indexes outside the children, including negatives, are ignored.
            if (index < this.spMDCardArranger.Children.Count && index >= 0)
                (this.spMDCardArranger.Children[index] as ConfigModifyDataCard).BringIntoView();
        }

        public void UpdateRuleNumber(int RuleHashCode, int RuleNumber)
        {
            // There is no break here, so every card with a matching Tag is renumbered.
            foreach (UIElement _Element in this.spMDCardArranger.Children)
            {
                if (Convert.ToInt32((_Element as ConfigModifyDataCard).Tag) == RuleHashCode)
                {
                    (_Element as ConfigModifyDataCard).ucConfigModifyDataCardNavigate.UpdateRuleNumber(RuleNumber);
                }
            }
        }

        public void ReOrderADFCards(int RuleHashCode, int NewPosition)
        {
            foreach (UIElement _Element in this.spMDCardArranger.Children)
            {
                if (Convert.ToInt32((_Element as ConfigModifyDataCard).Tag) == RuleHashCode)
                {
                    ConfigModifyDataCard _ConfigModifyDataCard = _Element as ConfigModifyDataCard;
                    this.spMDCardArranger.Children.Remove(_Element);
                    // NewPosition indexes the list after removal: with cards A, B, C and A moved
                    // to 1, removal leaves B, C and insertion gives B, A, C.
                    this.spMDCardArranger.Children.Insert(NewPosition, _ConfigModifyDataCard);
                    break;
                }
            }
            ResetNavigationButtons();
        }

        /// <summary>
        /// Walks the cards in order and sets (IsFirstCard, IsLastCard): with three cards the first
        /// gets (true, false), the middle (false, false) and the last (false, true), while a single
        /// card gets (true, true). An empty panel changes nothing.
        /// </summary>
        private void ResetNavigationButtons()
        {
            int CardIndex = 0;
            foreach (UIElement Item in spMDCardArranger.Children)
            {
                if (CardIndex == 0)
                {
                    (Item as ConfigModifyDataCard).IsFirstCard = true;
                    if (spMDCardArranger.Children.Count == 1)
                    {
                        (Item as ConfigModifyDataCard).IsLastCard = true;
                        (Item as ConfigModifyDataCard).IsLastCard = true;
                    }
                    else
                    {
                        (Item as ConfigModifyDataCard).IsLastCard = false;
                    }
                }
                else if (CardIndex == spMDCardArranger.Children.Count - 1)
                {
                    (Item as ConfigModifyDataCard).IsLastCard = true;
                    (Item as ConfigModifyDataCard).IsFirstCard = false;
                }
                else
                {
                    (Item as ConfigModifyDataCard).IsLastCard = false;
                    (Item as ConfigModifyDataCard).IsFirstCard = false;
                }

                CardIndex++;
            }
        }

        /// <summary>
        /// Only stored here; it reaches cards through BuildRuleCard.
        /// </summary>
        public void SetTotalADFMemory(double memory)
        {
            this._TotalADFMemory = memory;
        }

        #endregion
    }
}
