/*
 * Shows an image for the connection state in CharacterType, with a premium variant, plays ellipse
 * animations when that state changes, and pops up a speech bubble that closes on a timer. Setting
 * CharacterType or IsPremium passes through a coerce callback, then OnCharacterTypePropertyChanged
 * picks a transition from the previous type to the new one and swaps the image. Transitions go
 * through AnimateCharacter. An action runs at once while the animation state is None and otherwise
 * waits in _queuedActions. Each return of the state to None starts the next waiting action. Say
 * grows the bubble to fit its text and starts a 5-second timer whose tick shrinks the bubble
 * again.
 */
using Velbelor.Windows.Common;
using Velbelor.Windows.Foundation.Business.Sdk.Vpn;
using Velbelor.Windows.Interface.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace Velbelor.Windows.Interface.Controls
{
    public sealed partial class CharacterControl
    {
        /// <summary>
        /// The coerce callback rejects a value equal to the current one and also the step from
        /// Error to Disconnected. A rejected value never reaches the change handler, so an error
        /// state stays on screen until some other type is set.
        /// </summary>
        public static readonly DependencyProperty CharacterTypeProperty = DependencyProperty.Register(nameof(CharacterType), typeof(CharacterType), typeof(CharacterControl), new FrameworkPropertyMetadata(OnCharacterTypePropertyChanged, OnCoerceCharacterTypeProperty));

        /// <summary>
        /// Raised only when the Connecting-to-Connected grow animation finishes, with a null
        /// sender.
        /// </summary>
        public event EventHandler ConnectedAnimationCompleted;

        public CharacterType CharacterType
        {
            get => (CharacterType)GetValue(CharacterTypeProperty);
            set => SetValue(CharacterTypeProperty, value);
        }

        /// <summary>
        /// Changes to this flag run the same handler as CharacterType, so the image is rebuilt with
        /// or without the premium suffix.
        /// </summary>
        public static readonly DependencyProperty IsPremiumProperty = DependencyProperty.Register(nameof(IsPremium), typeof(bool), typeof(CharacterControl), new FrameworkPropertyMetadata(OnIsPremiumPropertyChanged, OnCoerceIsPremiumProperty));

        public bool IsPremium
        {
            get => (bool)GetValue(IsPremiumProperty);
            set => SetValue(IsPremiumProperty, value);
        }

        private CharacterAnimationState _currentCharacterAnimationState;
        /// <summary>
        /// A change from a busy state to None runs exactly one queued action. The state is set
        /// first, so the action sees None and can set its own state. Further queued actions wait
        /// for that action to return the state to None, which keeps transitions in order.
        /// </summary>
        private CharacterAnimationState CurrentCharacterAnimationState
        {
            get => _currentCharacterAnimationState;
            set
            {
                if (_currentCharacterAnimationState != value && value == CharacterAnimationState.None && _queuedActions.Any())
                {
                    _currentCharacterAnimationState = value;
                    _queuedActions.Dequeue().Invoke();
                }
                else
                    _currentCharacterAnimationState = value;
            }
        }

        /// <summary>
        /// Starts at Disconnected, so the first accepted CharacterType change is handled as a
        /// transition out of Disconnected.
        /// </summary>
        private CharacterType _previousCharacterType = CharacterType.Disconnected;
        /// <summary>
        /// FIFO of pending transition steps. StopConnectingAnimations and AnimateCharacterError
        /// filter it by building a new queue rather than removing items in place.
        /// </summary>
        private Queue<Action> _queuedActions = new Queue<Action>();
        /// <summary>
        /// Times how long the speech bubble stays open. Each tick stops the timer and shrinks the
        /// bubble.
        /// </summary>
        private DispatcherTimer _messageBoxHideTimer;

        public CharacterControl()
        {
            InitializeComponent();
            // This DispatcherTimer constructor overload starts the timer at once. It is stopped
            // right away so the bubble does not collapse 5 s after construction.
            _messageBoxHideTimer = new DispatcherTimer(TimeSpan.FromMilliseconds(5000), DispatcherPriority.Normal, delegate { StopMessageVisibilityTimer(); LoadMessageBox(); }, Dispatcher);
            StopMessageVisibilityTimer();
        }

        private static object OnCoerceCharacterTypeProperty(DependencyObject d, object baseValue)
        {
            var instance = (CharacterControl)d;
            var newValue = (CharacterType)baseValue;
            // Returning UnsetValue rejects the proposed value and keeps the current one.
            if (instance.CharacterType == newValue)
                return DependencyProperty.UnsetValue;
            // An error is not cleared by a plain disconnect. Only Connecting or Connected can move
            // the control out of Error.
            if (instance.CharacterType == CharacterType.Error && newValue == CharacterType.Disconnected)
                return DependencyProperty.UnsetValue;
            return baseValue;
        }

        private static void OnCharacterTypePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ((CharacterControl)sender).OnCharacterTypePropertyChanged();
        }

        private static object OnCoerceIsPremiumProperty(DependencyObject d, object baseValue)
        {
            var instance = (CharacterControl)d;
            var newValue = (bool)baseValue;
            // Rejects a repeated value in the same way as the CharacterType coerce callback.
            if (newValue == instance.IsPremium)
                return DependencyProperty.UnsetValue;
            return baseValue;
        }

        /// <summary>
        /// Reuses the type handler. When the type has not changed since the last refresh, no
        /// StartFrom* switch has a case for a same-to-same step, so only the image is replaced.
        /// </summary>
        private static void OnIsPremiumPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ((CharacterControl)sender).OnCharacterTypePropertyChanged();
        }

        /// <summary>
        /// async void: the call returns at once and the action runs after the delay. When called on
        /// the UI thread, the continuation resumes there, so the action may touch elements.
        /// </summary>
        private static async void InvokeAfterDelay(Action action, int milliseconds)
        {
            await Task.Delay(milliseconds);
            action();
        }

        #region Public Custom Methods

        /// <summary>
        /// Opens the speech bubble with the message, sized to the text, and (re)starts the 5-second
        /// hide timer.
        /// </summary>
        public void Say(string message)
        {
            // Repeating the text while the bubble is still open skips the grow animation. Stop
            // followed by Start restarts the full 5 s countdown.
            if (MessageText.Text == message && _messageBoxHideTimer.IsEnabled)
            {
                StopMessageVisibilityTimer();
                RefreshMessageBoxVisibility();
                return;
            }

            MessageText.Text = message;

            // A detached TextBlock with the same font settings is measured and arranged to find
            // the size the text needs without wrapping.
            var text = new TextBlock
            {
                Text = message,
                FontSize = 12,
                FontFamily = new FontFamily(CommonConstants.NotoSansjp),
                FontWeight = FontWeights.DemiBold,
                TextAlignment = TextAlignment.Center
            };

            text.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            text.Arrange(new Rect(text.DesiredSize));
            // Adds padding, for example text measuring 80 by 17 gives a target of 112 by 29.
            var height = text.ActualHeight + 12;
            var width = text.ActualWidth + 32;

            // Both axes grow from 0 to the target in 500 ms. BounceEase with zero bounces and
            // EaseOut gives a sharp overshoot-free settle.
            var heightAnimation = new DoubleAnimation(0, height, new Duration(TimeSpan.FromMilliseconds(500))) { EasingFunction = new BounceEase { EasingMode = EasingMode.EaseOut, Bounces = 0, Bounciness = 9 } };
            var widthAnimation = new DoubleAnimation(0, width, new Duration(TimeSpan.FromMilliseconds(500))) { EasingFunction = new BounceEase { EasingMode = EasingMode.EaseOut, Bounces = 0, Bounciness = 9 } };

            MessageContainer.BeginAnimation(HeightProperty, heightAnimation);
            MessageContainer.BeginAnimation(WidthProperty, widthAnimation);
            RefreshMessageBoxVisibility();
        }

        #endregion


        #region Private Custom Methods

        /// <summary>
        /// Starts the hide countdown. Its tick runs StopMessageVisibilityTimer and then
        /// LoadMessageBox.
        /// </summary>
        private void RefreshMessageBoxVisibility() => _messageBoxHideTimer.Start();

        private void StopMessageVisibilityTimer() => _messageBoxHideTimer.Stop();

        /// <summary>
        /// Shrinks the bubble back to nothing. It starts from the container's current Height and
        /// Width, which read the animated values left by Say.
        /// </summary>
        private void LoadMessageBox()
        {
            var height = MessageContainer.Height;
            var width = MessageContainer.Width;

            // EaseIn mirrors the EaseOut used when opening, over the same 500 ms.
            var heightAnimation = new DoubleAnimation(height, 0, new Duration(TimeSpan.FromMilliseconds(500))) { EasingFunction = new BounceEase { EasingMode = EasingMode.EaseIn, Bounces = 0, Bounciness = 9 } };
            var widthAnimation = new DoubleAnimation(width, 0, new Duration(TimeSpan.FromMilliseconds(500))) { EasingFunction = new BounceEase { EasingMode = EasingMode.EaseIn, Bounces = 0, Bounciness = 9 } };

            MessageContainer.BeginAnimation(HeightProperty, heightAnimation);
            MessageContainer.BeginAnimation(WidthProperty, widthAnimation);
        }

        /// <summary>
        /// Single entry point for transition steps, so a new step never interrupts a running one.
        /// </summary>
        private void AnimateCharacter(Action action)
        {
            if (CurrentCharacterAnimationState == CharacterAnimationState.None)
                action();
            else
                _queuedActions.Enqueue(action);
        }

        /// <summary>
        /// Builds a resource key from the current type and premium flag, for example Connected with
        /// IsPremium gives "Images/Character/connectedPremium". A type outside the four mapped
        /// values makes the dictionary indexer throw.
        /// </summary>
        private ImageSource GetCharacterImage()
        {
            var characterDictionary = new Dictionary<CharacterType, string>
            {
                { CharacterType.Connected, "connected" },
                { CharacterType.Connecting, "connecting" },
                { CharacterType.Disconnected, "disconnected" },
                { CharacterType.Error, "error" }
            };
            var imageNameBuilder = new StringBuilder("Images/Character/");
            imageNameBuilder.Append(characterDictionary[CharacterType]);
            if (IsPremium)
                imageNameBuilder.Append("Premium");

            // FindResource throws if no resource with that key is reachable from this control.
            return (ImageSource)FindResource(imageNameBuilder.ToString());
        }

        /// <summary>
        /// Dispatches on the type before the change, and each StartFrom* method then switches on
        /// the new CharacterType.
        /// </summary>
        private void OnCharacterTypePropertyChanged()
        {
            switch (_previousCharacterType)
            {
                case CharacterType.Connected:
                    StartFromConnectedState();
                    break;
                case CharacterType.Connecting:
                    StartFromConnectingState();
                    break;
                case CharacterType.Disconnected:
                    StartFromDisconnectedState();
                    break;
                case CharacterType.Error:
                    StartFromErrorState();
                    break;
            }

            // Updated only after the dispatch, because the StartFrom* methods need the old value
            // to choose the transition.
            _previousCharacterType = CharacterType;
            CharacterImage.Source = GetCharacterImage();
        }

        /// <summary>
        /// From Connected, the rings collapse for Disconnected, turn red and regrow for Error, or
        /// collapse and then pulse for Connecting.
        /// </summary>
        private void StartFromConnectedState()
        {
            switch (CharacterType)
            {
                case CharacterType.Disconnected:
                    AnimateCharacter(AnimateCharacterFromConnectedToDisconnected);
                    break;
                case CharacterType.Error:
                    AnimateCharacter(AnimateCharacterFromConnectedToError);
                    break;
                // The collapse sets a busy state, so the pulse is queued and starts once the
                // collapse's Completed handler sets None.
                case CharacterType.Connecting:
                    AnimateCharacter(AnimateCharacterFromConnectedToDisconnected);
                    AnimateCharacter(AnimateCharacterConnecting);
                    break;
            }
        }

        /// <summary>
        /// From Connecting, the endless pulse is stopped first, because it never completes and
        /// would otherwise block the queue forever.
        /// </summary>
        private void StartFromConnectingState()
        {
            switch (CharacterType)
            {
                case CharacterType.Connected:
                    StopConnectingAnimations();
                    AnimateCharacter(AnimateCharacterFromConnectingToConnected);
                    break;
                // Disconnected only needs the pulse stopped. No other animation follows.
                case CharacterType.Disconnected:
                    StopConnectingAnimations();
                    return;
                case CharacterType.Error:
                    StopConnectingAnimations();
                    AnimateCharacter(AnimateCharacterFromConnectedToError);
                    break;
            }
        }

        /// <summary>
        /// From Disconnected, Connecting starts the pulse and Error grows the red rings.
        /// Disconnected to Connected has no case, so only the image changes.
        /// </summary>
        private void StartFromDisconnectedState()
        {
            switch (CharacterType)
            {
                case CharacterType.Connecting:
                    AnimateCharacter(AnimateCharacterConnecting);
                    break;
                case CharacterType.Error:
                    AnimateCharacter(AnimateCharacterFromConnectedToError);
                    break;
            }
        }

        /// <summary>
        /// From Error, only Connecting animates: the red rings collapse and then the pulse starts.
        /// Any other target leaves the rings as they are.
        /// </summary>
        private void StartFromErrorState()
        {
            if (CharacterType == CharacterType.Connecting)
            {
                AnimateCharacter(AnimateCharacterError);
                AnimateCharacter(AnimateCharacterConnecting);
            }
        }

        /// <summary>
        /// Two cases. If the pulse has not started yet, it is removed from the queue and the
        /// running step is left alone. Otherwise its animations are cleared and the state is forced
        /// to None.
        /// </summary>
        private void StopConnectingAnimations()
        {
            // Contains and the != filter match by delegate equality on target and method, so a
            // fresh method-group delegate equals the one queued earlier.
            if (_queuedActions.Contains(AnimateCharacterConnecting))
                _queuedActions = new Queue<Action>(_queuedActions.Where(x => x != AnimateCharacterConnecting));
            else
            {
                // Passing null to BeginAnimation removes the animation, and each ellipse falls
                // back to its non-animated size.
                LoadingEllipse.BeginAnimation(WidthProperty, null);
                LoadingEllipse.BeginAnimation(HeightProperty, null);
                MainEllipse.BeginAnimation(WidthProperty, null);
                MainEllipse.BeginAnimation(HeightProperty, null);
                // Setting None here also starts the next queued step, if there is one.
                CurrentCharacterAnimationState = CharacterAnimationState.None;
            }
        }

        /// <summary>
        /// Colours the rings blue and grows the three rings together. The outer ring takes longest
        /// (1200 ms), so its completion marks the end of the whole transition.
        /// </summary>
        private void AnimateCharacterFromConnectingToConnected()
        {
            CurrentCharacterAnimationState = CharacterAnimationState.ConnectedAnimation;
            ConnectedOuterEllipse.Fill = new SolidColorBrush(Color.FromRgb(0, 90, 255));
            ConnectedMainEllipse.Fill = new SolidColorBrush(Color.FromRgb(64, 131, 255));
            ConnectedMainEllipse.Stroke = new SolidColorBrush(Color.FromRgb(91, 148, 255));
            ConnectedLoadingEllipse.Fill = new SolidColorBrush(Color.FromRgb(110, 160, 253));
            ConnectedMainEllipse.Stroke = new SolidColorBrush(Color.FromRgb(131, 175, 255));

            // Target sizes: outer 247, main 216.69, loading 184.13. The same three sizes are used
            // by the collapse and error animations.
            var characterOuterEllipseAnimation = new DoubleAnimation(0, 247, new Duration(TimeSpan.FromMilliseconds(1200))) { EasingFunction = new CircleEase { EasingMode = EasingMode.EaseOut } };
            var characterMainEllipseAnimation = new DoubleAnimation(0, 216.69, new Duration(TimeSpan.FromMilliseconds(800))) { EasingFunction = new CircleEase { EasingMode = EasingMode.EaseOut } };
            var characterLoadingEllipseAnimation = new DoubleAnimation(0, 184.13, new Duration(TimeSpan.FromMilliseconds(400))) { EasingFunction = new CircleEase { EasingMode = EasingMode.EaseOut } };

            var completedHandled = false; // Completed fires once per clock: width and height.
            // The flag matters because a second Completed call could set None again after the next
            // queued step has started and release yet another step too early.
            characterOuterEllipseAnimation.Completed += delegate { if (completedHandled) return; completedHandled = true; CurrentCharacterAnimationState = CharacterAnimationState.None; ConnectedAnimationCompleted?.Invoke(null, new EventArgs()); };
            ConnectedOuterEllipse.BeginAnimation(WidthProperty, characterOuterEllipseAnimation);
            ConnectedOuterEllipse.BeginAnimation(HeightProperty, characterOuterEllipseAnimation);

            ConnectedMainEllipse.BeginAnimation(WidthProperty, characterMainEllipseAnimation);
            ConnectedMainEllipse.BeginAnimation(HeightProperty, characterMainEllipseAnimation);

            ConnectedLoadingEllipse.BeginAnimation(WidthProperty, characterLoadingEllipseAnimation);
            ConnectedLoadingEllipse.BeginAnimation(HeightProperty, characterLoadingEllipseAnimation);
        }

        /// <summary>
        /// Collapses the rings in a stagger. The outer ring starts at 0 ms and lasts 1200 ms, the
        /// main ring starts at 400 ms and lasts 800 ms, and the loading ring starts at 800 ms and
        /// lasts 400 ms. All three end at about 1200 ms.
        /// </summary>
        private void AnimateCharacterFromConnectedToDisconnected()
        {
            CurrentCharacterAnimationState = CharacterAnimationState.DisconnectedAnimation;
            var characterOuterEllipseAnimation = new DoubleAnimation(247, 0, new Duration(TimeSpan.FromMilliseconds(1200))) { EasingFunction = new CircleEase { EasingMode = EasingMode.EaseIn } };
            var characterMainEllipseAnimation = new DoubleAnimation(216.69, 0, new Duration(TimeSpan.FromMilliseconds(800))) { EasingFunction = new CircleEase { EasingMode = EasingMode.EaseIn } };
            var characterLoadingEllipseAnimation = new DoubleAnimation(184.13, 0, new Duration(TimeSpan.FromMilliseconds(400))) { EasingFunction = new CircleEase { EasingMode = EasingMode.EaseIn } };

            var completedHandled = false; // Completed fires once per clock: width and height.
            characterOuterEllipseAnimation.Completed += delegate { if (completedHandled) return; completedHandled = true; CurrentCharacterAnimationState = CharacterAnimationState.None; };
            ConnectedOuterEllipse.BeginAnimation(WidthProperty, characterOuterEllipseAnimation);
            ConnectedOuterEllipse.BeginAnimation(HeightProperty, characterOuterEllipseAnimation);
            // The delayed starts run through InvokeAfterDelay and are not tied to the queue. Only
            // the outer ring's Completed returns the state to None.
            InvokeAfterDelay(() =>
            {
                ConnectedMainEllipse.BeginAnimation(WidthProperty, characterMainEllipseAnimation);
                ConnectedMainEllipse.BeginAnimation(HeightProperty, characterMainEllipseAnimation);
            }, 400);
            InvokeAfterDelay(() =>
            {
                ConnectedLoadingEllipse.BeginAnimation(WidthProperty, characterLoadingEllipseAnimation);
                ConnectedLoadingEllipse.BeginAnimation(HeightProperty, characterLoadingEllipseAnimation);
            }, 800);
        }

        /// <summary>
        /// Same grow as the Connected transition, coloured red, and it raises no event when it
        /// ends.
        /// </summary>
        private void AnimateCharacterFromConnectedToError()
        {
            CurrentCharacterAnimationState = CharacterAnimationState.ErrorAnimation;
            ConnectedOuterEllipse.Fill = new SolidColorBrush(Color.FromRgb(255, 94, 94));
            ConnectedMainEllipse.Fill = new SolidColorBrush(Color.FromRgb(255, 134, 134));
            ConnectedMainEllipse.Stroke = new SolidColorBrush(Color.FromRgb(255, 150, 150));
            ConnectedLoadingEllipse.Fill = new SolidColorBrush(Color.FromRgb(247, 158, 158));
            ConnectedMainEllipse.Stroke = new SolidColorBrush(Color.FromRgb(255, 172, 172));

            var characterOuterEllipseAnimation = new DoubleAnimation(0, 247, new Duration(TimeSpan.FromMilliseconds(1200))) { EasingFunction = new CircleEase { EasingMode = EasingMode.EaseOut } };
            var characterMainEllipseAnimation = new DoubleAnimation(0, 216.69, new Duration(TimeSpan.FromMilliseconds(800))) { EasingFunction = new CircleEase { EasingMode = EasingMode.EaseOut } };
            var characterLoadingEllipseAnimation = new DoubleAnimation(0, 184.13, new Duration(TimeSpan.FromMilliseconds(400))) { EasingFunction = new CircleEase { EasingMode = EasingMode.EaseOut } };

            var completedHandled = false; // Completed fires once per clock: width and height.
            characterOuterEllipseAnimation.Completed += delegate { if (completedHandled) return; completedHandled = true; CurrentCharacterAnimationState = CharacterAnimationState.None; };
            ConnectedOuterEllipse.BeginAnimation(WidthProperty, characterOuterEllipseAnimation);
            ConnectedOuterEllipse.BeginAnimation(HeightProperty, characterOuterEllipseAnimation);

            ConnectedMainEllipse.BeginAnimation(WidthProperty, characterMainEllipseAnimation);
            ConnectedMainEllipse.BeginAnimation(HeightProperty, characterMainEllipseAnimation);

            ConnectedLoadingEllipse.BeginAnimation(WidthProperty, characterLoadingEllipseAnimation);
            ConnectedLoadingEllipse.BeginAnimation(HeightProperty, characterLoadingEllipseAnimation);
        }

        /// <summary>
        /// Pulses LoadingEllipse and MainEllipse, which are separate from the Connected* rings.
        /// Each runs 2500 ms each way, reverses and repeats forever, so the state stays
        /// ConnectingAnimation until StopConnectingAnimations.
        /// </summary>
        private void AnimateCharacterConnecting()
        {
            CurrentCharacterAnimationState = CharacterAnimationState.ConnectingAnimation;
            // The loading ellipse swings between 211.69 and 184.13, and the main ellipse, below,
            // between 240 and 216.69.
            var characterLoadingEllipseAnimation = new DoubleAnimation(211.69, 184.13, new Duration(TimeSpan.FromMilliseconds(2500))) { RepeatBehavior = RepeatBehavior.Forever, AutoReverse = true, EasingFunction = new ElasticEase { EasingMode = EasingMode.EaseOut, Oscillations = 5 } };
            LoadingEllipse.BeginAnimation(WidthProperty, characterLoadingEllipseAnimation);
            LoadingEllipse.BeginAnimation(HeightProperty, characterLoadingEllipseAnimation);

            var characterMainEllipseAnimation = new DoubleAnimation(240, 216.69, new Duration(TimeSpan.FromMilliseconds(2500))) { RepeatBehavior = RepeatBehavior.Forever, AutoReverse = true, EasingFunction = new ElasticEase { EasingMode = EasingMode.EaseOut, Oscillations = 3 } };
            MainEllipse.BeginAnimation(WidthProperty, characterMainEllipseAnimation);
            MainEllipse.BeginAnimation(HeightProperty, characterMainEllipseAnimation);
        }

        /// <summary>
        /// Collapses the red rings before reconnecting.
        /// </summary>
        private void AnimateCharacterError()
        {
            // If the red grow is still waiting in the queue, no red ring has been drawn. It is
            // dropped and the collapse is skipped, and the state is left unchanged.
            if (_queuedActions.Contains(AnimateCharacterFromConnectedToError))
            {
                _queuedActions = new Queue<Action>(_queuedActions.Where(x => x != AnimateCharacterFromConnectedToError));
                return;
            }

            // Uses the same staggered collapse as the disconnect transition, with all three rings
            // reaching 0 at about 1200 ms.
            CurrentCharacterAnimationState = CharacterAnimationState.ErrorToDisconnectedAnimation;
            var characterOuterEllipseAnimation = new DoubleAnimation(247, 0, new Duration(TimeSpan.FromMilliseconds(1200))) { EasingFunction = new CircleEase { EasingMode = EasingMode.EaseIn } };
            var characterMainEllipseAnimation = new DoubleAnimation(216.69, 0, new Duration(TimeSpan.FromMilliseconds(800))) { EasingFunction = new CircleEase { EasingMode = EasingMode.EaseIn } };
            var characterLoadingEllipseAnimation = new DoubleAnimation(184.13, 0, new Duration(TimeSpan.FromMilliseconds(400))) { EasingFunction = new CircleEase { EasingMode = EasingMode.EaseIn } };

            var completedHandled = false; // Completed fires once per clock: width and height.
            characterOuterEllipseAnimation.Completed += delegate { if (completedHandled) return; completedHandled = true; CurrentCharacterAnimationState = CharacterAnimationState.None; };
            ConnectedOuterEllipse.BeginAnimation(WidthProperty, characterOuterEllipseAnimation);
            ConnectedOuterEllipse.BeginAnimation(HeightProperty, characterOuterEllipseAnimation);
            InvokeAfterDelay(() =>
            {
                ConnectedMainEllipse.BeginAnimation(WidthProperty, characterMainEllipseAnimation);
                ConnectedMainEllipse.BeginAnimation(HeightProperty, characterMainEllipseAnimation);
            }, 400);
            InvokeAfterDelay(() =>
            {
                ConnectedLoadingEllipse.BeginAnimation(WidthProperty, characterLoadingEllipseAnimation);
                ConnectedLoadingEllipse.BeginAnimation(HeightProperty, characterLoadingEllipseAnimation);
            }, 800);
        }
        #endregion
    }
}
