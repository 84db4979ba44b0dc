/*
 * Shows a character image inside animated rings that follow a connection state, plus a speech
 * bubble that grows to fit a message and shrinks five seconds later. Setting CharacterType or
 * IsPremium calls AnimateState, which pairs the previous type with the new one, picks a transition
 * animation and reloads the image. Transitions go through SafeInvoke: an animation starts at once
 * only while State is None, otherwise it waits in ActionQueue. Finite animations set State back to
 * None when their outer ring finishes, and that assignment starts the next queued animation, so
 * transitions play one after another in arrival order.
 */
using Velbelor.Windows.Interface.Common;
using Velbelor.Windows.Interface.Common.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
namespace Velbelor.Windows.Interface.Views.CustomControls
{
    public partial class CharacterControl : UserControl
    {
        /// <summary>
        /// Which transition animation is playing; None means idle, so SafeInvoke runs new work at
        /// once and the State setter may drain ActionQueue.
        /// </summary>
        enum AnimationState
        {
            None,
            Connecting,
            Connected,
            Disconnected,
            Error,
            ErrorDisconnecting
        }
        /// <summary>
        /// Hides the speech bubble five seconds after the latest Say; it is replaced on each call
        /// and cleared when it fires.
        /// </summary>
        private DispatcherTimer _dispatcherTimer;
        /// <summary>
        /// Transition animations waiting for State to return to None; a filtered copy replaces it
        /// when a queued animation is cancelled.
        /// </summary>
        private Queue<Action> ActionQueue;
        public CharacterControl()
        {
            ActionQueue = new Queue<Action>();
            InitializeComponent();
        }

        /// <summary>
        /// Assigning the current value does nothing, and a change from Error to Disconnected is
        /// ignored, so the error picture stays until some other type arrives; any accepted change
        /// is stored first and then animated.
        /// </summary>
        public CharacterType CharacterType
        {
            get { return (CharacterType)GetValue(CharacterTypeProperty); }
            set
            {
                if (CharacterType == value)
                    return;
                if (CharacterType == CharacterType.Error && value == CharacterType.Disconnected)
                    return;
                SetValue(CharacterTypeProperty, value);
                AnimateState();
            }
        }

        /// <summary>
        /// Registered without metadata or a change callback, so the animation logic runs only when
        /// the value is assigned through the CLR setter above.
        /// </summary>
        public static readonly DependencyProperty CharacterTypeProperty = DependencyProperty.Register(nameof(CharacterType), typeof(CharacterType), typeof(CharacterControl));

        /// <summary>
        /// Selects the premium image variant. When the type has not changed since the last
        /// AnimateState, no transition case matches the equal old and new types, so a change here
        /// only reloads the image.
        /// </summary>
        public bool IsPremium
        {
            get { return (bool)GetValue(IsPremiumProperty); }
            set
            {
                if (IsPremium == value)
                    return;
                SetValue(IsPremiumProperty, value);
                AnimateState();
            }
        }

        public static readonly DependencyProperty IsPremiumProperty = DependencyProperty.Register(nameof(IsPremium), typeof(bool), typeof(CharacterControl));

        /// <summary>
        /// Raised with a null sender once the grow-in of ConnectedAnimation finishes.
        /// </summary>
        public event EventHandler ConnectedAnimationCompleted;

        /// <summary>
        /// Puts the message in the bubble and grows the bubble from zero to fit it over 500 ms.
        /// </summary>
        public void Say(string message)
        {
            MessageText.Text = message;
            // A separate TextBlock with the same font settings is measured and arranged only to
            // learn the text width; it is never shown.
            var text = new TextBlock()
            {
                Text = message,
                FontSize = 12,
                FontFamily = new FontFamily("Proxima Nova"),
                FontWeight = FontWeights.DemiBold
            };
            text.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            text.Arrange(new Rect(text.DesiredSize));
            // Height is fixed; width is the measured text width plus 32, so a message 100 units
            // wide gives a bubble 132 wide.
            var desiredHeight = 28;
            var desiredWidth = text.ActualWidth + 32;
            var heightAnimation = new DoubleAnimation(0, desiredHeight, new Duration(TimeSpan.FromMilliseconds(500)))
            {
                EasingFunction = new BounceEase()
                {
                    EasingMode = EasingMode.EaseOut,
                    Bounces = 0,
                    Bounciness = 9
                }
            };
            var widthAnimation = new DoubleAnimation(0, desiredWidth, new Duration(TimeSpan.FromMilliseconds(500)))
            {
                EasingFunction = new BounceEase()
                {
                    EasingMode = EasingMode.EaseOut,
                    Bounces = 0,
                    Bounciness = 9
                }
            };
            MessageContainer.BeginAnimation(HeightProperty, heightAnimation);
            MessageContainer.BeginAnimation(WidthProperty, widthAnimation);
            // Restarting on every call makes the bubble hide five seconds after the most recent
            // message, not the first one.
            _dispatcherTimer?.Stop();
            // The tick runs on this control's dispatcher, so Hush can touch the bubble directly.
            _dispatcherTimer = new DispatcherTimer(TimeSpan.FromMilliseconds(5000), DispatcherPriority.Normal, DispatcherTimer_Tick, Dispatcher);
            _dispatcherTimer.Start();
        }
        
        /// <summary>
        /// Shrinks the bubble to zero over 500 ms, starting from whatever size it has now.
        /// </summary>
        public void Hush()
        {
            // While an animation holds Height or Width, reading them returns the animated value,
            // so a Hush during the grow-in starts from the partial size instead of jumping.
            var height = MessageContainer.Height;
            var width = MessageContainer.Width;
            var heightAnimation = new DoubleAnimation(height, 0, new Duration(TimeSpan.FromMilliseconds(500)))
            {
                EasingFunction = new BounceEase()
                {
                    EasingMode = EasingMode.EaseIn,
                    Bounces = 0,
                    Bounciness = 9
                }
            };
            var widthAnimation = new DoubleAnimation(width, 0, new Duration(TimeSpan.FromMilliseconds(500)))
            {
                EasingFunction = new BounceEase()
                {
                    EasingMode = EasingMode.EaseIn,
                    Bounces = 0,
                    Bounciness = 9
                }
            };
            MessageContainer.BeginAnimation(HeightProperty, heightAnimation);
            MessageContainer.BeginAnimation(WidthProperty, widthAnimation);
        }
        /// <summary>
        /// Fires once: the timer is stopped and dropped before hiding, so the next Say creates a
        /// fresh one.
        /// </summary>
        private void DispatcherTimer_Tick(object sender, EventArgs e) { _dispatcherTimer.Stop(); _dispatcherTimer = null; Hush(); }
        /// <summary>
        /// Written only through State, so that every return to None gets the chance to start queued
        /// work.
        /// </summary>
        private AnimationState _state { get; set; } = AnimationState.None;
        /// <summary>
        /// Switching to None while work is queued dequeues and runs the oldest action at once; that
        /// action normally sets State to its own value, so one queued animation starts per return
        /// to None. If the action leaves State at None, the rest of the queue waits until State
        /// changes away and back.
        /// </summary>
        private AnimationState State
        {
            get { return _state; }
            set
            {
                if (_state != value && value == AnimationState.None && ActionQueue.Any())
                {
                    _state = value;
                    ActionQueue.Dequeue().Invoke();
                    return;
                }
                _state = value;
            }
        }
        /// <summary>
        /// Runs the animation now when idle, otherwise appends it to ActionQueue to play after the
        /// current one.
        /// </summary>
        private void SafeInvoke(Action a)
        {
            if (State == AnimationState.None)
                a.Invoke();
            else
                ActionQueue.Enqueue(a);
        }
        /// <summary>
        /// Builds a resource path from the type and premium flag, e.g. Connected with IsPremium
        /// gives Connection/connected-premium.png; FirstTimeDisconnected shares the disconnected
        /// image. A type outside the five keys makes the indexer throw KeyNotFoundException.
        /// </summary>
        private Uri GetImagePathFor()
        {
            Dictionary<CharacterType, string> imageNamePairs = new Dictionary<CharacterType, string>
            {
                { CharacterType.Connected, "connected" },
                { CharacterType.Connecting, "connecting" },
                { CharacterType.Disconnected, "disconnected" },
                { CharacterType.FirstTimeDisconnected, "disconnected" },
                { CharacterType.Error, "error" }
            };
            StringBuilder stringBuilder = new StringBuilder("Connection/");
            stringBuilder.Append(imageNamePairs[CharacterType]);
            if (IsPremium)
            {
                stringBuilder.Append("-premium");
            }
            stringBuilder.Append(".png");
            return AssetsHelpers.GetResourcePath(stringBuilder.ToString());
        }
        /// <summary>
        /// Type seen by the last AnimateState call; before the first call it holds the enum's
        /// default value.
        /// </summary>
        private CharacterType _previousCharacterType;
        /// <summary>
        /// Switches on the old type, then each helper switches on the new one, so a transition is
        /// the pair (old, new); pairs not listed play nothing but still update the image. The new
        /// type is recorded so the next change compares against it.
        /// </summary>
        private void AnimateState()
        {            
            switch (_previousCharacterType)
            {
                case CharacterType.Connected:
                    ConnectedStateAnimation();
                    break;
                case CharacterType.Connecting:
                    ConnectingStateAnimation();
                    break;
                case CharacterType.FirstTimeDisconnected:
                case CharacterType.Disconnected:
                    DisconnectedStateAnimation();
                    break;
                case CharacterType.Error:
                    ErrorStateAnimation();
                    break;
            }
            _previousCharacterType = CharacterType;
            CharacterImage.Source = new BitmapImage(GetImagePathFor());
        }
        /// <summary>
        /// From Connected: Disconnected plays the shrink, Error plays the error grow-in.
        /// </summary>
        private void ConnectedStateAnimation()
        {
            switch (CharacterType)
            {
                case CharacterType.Disconnected:
                    SafeInvoke(DisconnectedAnimation);
                    break;
                case CharacterType.Error:
                    SafeInvoke(DisconnectingErrorAnimation);
                    break;
            }
        }
        /// <summary>
        /// From Connecting the looping animation is cancelled first; then Connected queues the
        /// grow-in, Error queues the error grow-in, and Disconnected only stops the loop.
        /// </summary>
        private void ConnectingStateAnimation()
        {
            switch (CharacterType)
            {
                case CharacterType.Connected:
                    AbortConnectionAndRunDisconnectAnimation();
                    SafeInvoke(ConnectedAnimation);
                    break;
                case CharacterType.Disconnected:
                    AbortConnectionAndRunDisconnectAnimation();
                    break;
                case CharacterType.Error:
                    AbortConnectionAndRunDisconnectAnimation();
                    SafeInvoke(DisconnectingErrorAnimation);
                    break;
            }
        }
        /// <summary>
        /// From Disconnected or FirstTimeDisconnected: Connecting starts the loop, Error plays the
        /// error grow-in.
        /// </summary>
        private void DisconnectedStateAnimation()
        {
            switch (CharacterType)
            {
                case CharacterType.Connecting:
                    SafeInvoke(ConnectingAnimation);
                    break;
                case CharacterType.Error:
                    SafeInvoke(DisconnectingErrorAnimation);
                    break;
            }
        }
        /// <summary>
        /// From Error to Connecting, two steps go through SafeInvoke in order: shrink the error
        /// rings, then start the connecting loop once the shrink returns State to None.
        /// </summary>
        private void ErrorStateAnimation()
        {
            var state = CharacterType;
            switch (state)
            {
                case CharacterType.Connecting:
                    SafeInvoke(DisconnectErrorAnimation);
                    SafeInvoke(ConnectingAnimation);
                    break;
            }
        }
        /// <summary>
        /// Cancels the connecting loop. If ConnectingAnimation is still queued it is simply
        /// removed. Otherwise its ring animations are removed, the rings fall back to their base
        /// sizes, and State returns to None, which lets the next queued animation start.
        /// </summary>
        private void AbortConnectionAndRunDisconnectAnimation()
        {
            if (ActionQueue.Contains(ConnectingAnimation))
            {
                // Delegates compare equal when they wrap the same method on the same instance, so
                // this drops every queued ConnectingAnimation while keeping the rest in order.
                ActionQueue = new Queue<Action>(ActionQueue.Where(x => x != new Action(ConnectingAnimation)));
            }
            else
            {
                LoadingEllipse.BeginAnimation(WidthProperty, null);
                LoadingEllipse.BeginAnimation(HeightProperty, null);
                MainEllipse.BeginAnimation(WidthProperty, null);
                MainEllipse.BeginAnimation(HeightProperty, null);

                State = AnimationState.None;
            }
        }
        /// <summary>
        /// Grows the three connected rings from zero, all starting together: the loading ring
        /// settles at 400 ms, the main ring at 800 ms and the outer ring at 1200 ms.
        /// </summary>
        private void ConnectedAnimation()
        {
            State = AnimationState.Connected;
            ConnectedOuterEllipse.Fill = new SolidColorBrush(Color.FromRgb(0, 90, 255));//"#005aff"
            ConnectedMainEllipse.Fill = new SolidColorBrush(Color.FromRgb(64, 131, 255));//"#4083ff"
            ConnectedMainEllipse.Stroke = new SolidColorBrush(Color.FromRgb(91, 148, 255));//"#5b94ff"
            ConnectedLoadingEllipse.Fill = new SolidColorBrush(Color.FromRgb(110, 160, 253));//"#6ea0fd"
            ConnectedMainEllipse.Stroke = new SolidColorBrush(Color.FromRgb(131, 175, 255));//"#83afff"
            var connectedOuterAnimation = new DoubleAnimation(0, 177, new Duration(TimeSpan.FromMilliseconds(1200)))
            {
                EasingFunction = new CircleEase()
                {
                    EasingMode = EasingMode.EaseOut
                }
            };
            var connectedMainAnimation = new DoubleAnimation(0, 155.25, new Duration(TimeSpan.FromMilliseconds(800)))
            {
                EasingFunction = new CircleEase()
                {
                    EasingMode = EasingMode.EaseOut
                }
            };
            var connectedLoadingAnimation = new DoubleAnimation(0, 131.95, new Duration(TimeSpan.FromMilliseconds(400)))
            {
                EasingFunction = new CircleEase()
                {
                    EasingMode = EasingMode.EaseOut
                }
            };
            // Only the outer ring signals the end, because at 1200 ms it is the longest of the
            // three. Width and height share one timeline, but Completed is raised for each clock,
            // so this handler can run twice; only the first run acts.
            var connectedCompleted = false;
            connectedOuterAnimation.Completed += (sender, args) =>
            {
                if (connectedCompleted)
                    return;
                connectedCompleted = true;
                State = AnimationState.None;
                ConnectedAnimationCompleted?.Invoke(null, new EventArgs());
            };
            // One animation object drives both width and height, so the ring stays circular while
            // it grows.
            ConnectedOuterEllipse.BeginAnimation(WidthProperty, connectedOuterAnimation);
            ConnectedOuterEllipse.BeginAnimation(HeightProperty, connectedOuterAnimation);
            var dropShadowEffect = new DropShadowEffect
            {
                Color = Brushes.Black.Color,
                Opacity = 0.25,
                Direction = 100,
                BlurRadius = 20,
                ShadowDepth = 0
            };
            CharacterImage.Effect = dropShadowEffect;
            ConnectedMainEllipse.BeginAnimation(WidthProperty, connectedMainAnimation);
            ConnectedMainEllipse.BeginAnimation(HeightProperty, connectedMainAnimation);
            ConnectedLoadingEllipse.BeginAnimation(WidthProperty, connectedLoadingAnimation);
            ConnectedLoadingEllipse.BeginAnimation(HeightProperty, connectedLoadingAnimation);
        }
        /// <summary>
        /// Starts the action after a delay without blocking the caller; awaiting on the UI thread
        /// resumes there, so the action may touch elements.
        /// </summary>
        private async void DelayedAnimation(Action action, int milliseconds)
        {
            await Task.Delay(milliseconds);
            action.Invoke();
        }
        /// <summary>
        /// Reverse of ConnectedAnimation with staggered starts so that all rings vanish together:
        /// the outer ring shrinks over 0–1200 ms, the main ring starts at 400 ms for 800 ms, and
        /// the loading ring starts at 800 ms for 400 ms.
        /// </summary>
        private void DisconnectedAnimation()
        {
            State = AnimationState.Disconnected;
            var stageTwoAnimation = new DoubleAnimation(177, 0, new Duration(TimeSpan.FromMilliseconds(1200)))
            {
                EasingFunction = new CircleEase()
                {
                    EasingMode = EasingMode.EaseIn
                }
            };
            var connectedMainAnimation = new DoubleAnimation(155.25, 0, new Duration(TimeSpan.FromMilliseconds(800)))
            {
                EasingFunction = new CircleEase()
                {
                    EasingMode = EasingMode.EaseIn
                }
            };
            var connectedLoadingAnimation = new DoubleAnimation(131.95, 0, new Duration(TimeSpan.FromMilliseconds(400)))
            {
                EasingFunction = new CircleEase()
                {
                    EasingMode = EasingMode.EaseIn
                }
            };
            // Same once-only guard as in ConnectedAnimation; the outer ring's timeline covers the
            // full 1200 ms, so it is the one that returns State to None.
            var disconnectedCompleted = false;
            stageTwoAnimation.Completed += (sender, args) =>
            {
                if (disconnectedCompleted)
                    return;
                disconnectedCompleted = true;
                State = AnimationState.None;
            };
            ConnectedOuterEllipse.BeginAnimation(WidthProperty, stageTwoAnimation);
            ConnectedOuterEllipse.BeginAnimation(HeightProperty, stageTwoAnimation);
            DelayedAnimation(() => { ConnectedMainEllipse.BeginAnimation(WidthProperty, connectedMainAnimation); ConnectedMainEllipse.BeginAnimation(HeightProperty, connectedMainAnimation); }, 400);
            DelayedAnimation(() => { ConnectedLoadingEllipse.BeginAnimation(WidthProperty, connectedLoadingAnimation); ConnectedLoadingEllipse.BeginAnimation(HeightProperty, connectedLoadingAnimation); }, 800);
            // One effect instance is shared by the loading ring and the image.
            var dropShadowEffect = new DropShadowEffect
            {
                Color = Brushes.Gray.Color,
                Opacity = 0.5,
                Direction = 100,
                BlurRadius = 20,
                ShadowDepth = 0
            };
            LoadingEllipse.Effect = dropShadowEffect;
            CharacterImage.Effect = dropShadowEffect;
        }
        /// <summary>
        /// Error grow-in: recolours the connected rings, then grows them with the same sizes and
        /// timings as ConnectedAnimation, but raises no completion event.
        /// </summary>
        private void DisconnectingErrorAnimation()
        {
            State = AnimationState.Error;
            ConnectedOuterEllipse.Fill = new SolidColorBrush(Color.FromRgb(255, 94, 94));
            ConnectedMainEllipse.Fill = new SolidColorBrush(Color.FromRgb(255, 134, 134));
            ConnectedMainEllipse.Stroke = new SolidColorBrush(Color.FromRgb(255, 150, 150));
            ConnectedLoadingEllipse.Fill = new SolidColorBrush(Color.FromRgb(247, 158, 158));
            ConnectedMainEllipse.Stroke = new SolidColorBrush(Color.FromRgb(255, 172, 172));
            var connectedOuterAnimation = new DoubleAnimation(0, 177, new Duration(TimeSpan.FromMilliseconds(1200)))
            {
                EasingFunction = new CircleEase()
                {
                    EasingMode = EasingMode.EaseOut
                }
            };
            var connectedMainAnimation = new DoubleAnimation(0, 155.25, new Duration(TimeSpan.FromMilliseconds(800)))
            {
                EasingFunction = new CircleEase()
                {
                    EasingMode = EasingMode.EaseOut
                }
            };
            var connectedLoadingAnimation = new DoubleAnimation(0, 131.95, new Duration(TimeSpan.FromMilliseconds(400)))
            {
                EasingFunction = new CircleEase()
                {
                    EasingMode = EasingMode.EaseOut
                }
            };
            // Guards against Completed firing once for the width clock and once for the height
            // clock.
            var errorCompleted = false;
            connectedOuterAnimation.Completed += (sender, args) =>
            {
                if (errorCompleted)
                    return;
                errorCompleted = true;
                State = AnimationState.None;
            };
            ConnectedOuterEllipse.BeginAnimation(WidthProperty, connectedOuterAnimation);
            ConnectedOuterEllipse.BeginAnimation(HeightProperty, connectedOuterAnimation);
            ConnectedMainEllipse.BeginAnimation(WidthProperty, connectedMainAnimation);
            ConnectedMainEllipse.BeginAnimation(HeightProperty, connectedMainAnimation);
            ConnectedLoadingEllipse.BeginAnimation(WidthProperty, connectedLoadingAnimation);
            ConnectedLoadingEllipse.BeginAnimation(HeightProperty, connectedLoadingAnimation);
            var dropShadowEffect = new DropShadowEffect
            {
                Color = Brushes.Black.Color,
                Opacity = 0.25,
                Direction = 100,
                BlurRadius = 20,
                ShadowDepth = 0
            };
            CharacterImage.Effect = dropShadowEffect;
        }
        /// <summary>
        /// Connecting loop: the loading and main rings pulse between two sizes forever. It never
        /// completes, so State stays Connecting and later SafeInvoke calls queue until
        /// AbortConnectionAndRunDisconnectAnimation resets it.
        /// </summary>
        private void ConnectingAnimation()
        {
            State = AnimationState.Connecting;
            // The loading ring goes from 150 to 131.95 in 2500 ms with five elastic oscillations,
            // then AutoReverse brings it back to 150 in another 2500 ms.
            var stageTwoAnimation = new DoubleAnimation(150, 131.95, new Duration(TimeSpan.FromMilliseconds(2500)))
            {
                RepeatBehavior = RepeatBehavior.Forever,
                AutoReverse = true,
                EasingFunction = new ElasticEase()
                {
                    EasingMode = EasingMode.EaseOut,
                    Oscillations = 5
                }
            };
            // The main ring does the same between 170 and 155.28, with three oscillations.
            var stageThreeAnimation = new DoubleAnimation(170, 155.28, new Duration(TimeSpan.FromMilliseconds(2500)))
            {
                RepeatBehavior = RepeatBehavior.Forever,
                AutoReverse = true,
                EasingFunction = new ElasticEase()
                {
                    EasingMode = EasingMode.EaseOut,
                    Oscillations = 3
                }
            };
            LoadingEllipse.BeginAnimation(WidthProperty, stageTwoAnimation);
            LoadingEllipse.BeginAnimation(HeightProperty, stageTwoAnimation);
            MainEllipse.BeginAnimation(WidthProperty, stageThreeAnimation);
            MainEllipse.BeginAnimation(HeightProperty, stageThreeAnimation);
            var dropShadowEffect = new DropShadowEffect
            {
                Color = Brushes.Black.Color,
                Opacity = 0.25,
                Direction = 100,
                BlurRadius = 20,
                ShadowDepth = 0
            };
            CharacterImage.Effect = dropShadowEffect;
        }
        /// <summary>
        /// Shrinks the error rings with the same staggered timing as DisconnectedAnimation and
        /// returns State to None at the end.
        /// </summary>
        private void DisconnectErrorAnimation()
        {
            // If the error grow-in is still waiting in the queue, only that entry is removed: the
            // rings never grew, so no shrink plays and State is left unchanged.
            if (ActionQueue.Contains(DisconnectingErrorAnimation))
            {
                ActionQueue = new Queue<Action>(ActionQueue.Where(x => x != new Action(DisconnectingErrorAnimation)));
            }
            else
            {
                State = AnimationState.ErrorDisconnecting;
                var stageTwoAnimation = new DoubleAnimation(177, 0, new Duration(TimeSpan.FromMilliseconds(1200)))
                {
                    EasingFunction = new CircleEase()
                    {
                        EasingMode = EasingMode.EaseIn
                    }
                };
                var connectedMainAnimation = new DoubleAnimation(155.25, 0, new Duration(TimeSpan.FromMilliseconds(800)))
                {
                    EasingFunction = new CircleEase()
                    {
                        EasingMode = EasingMode.EaseIn
                    }
                };
                var connectedLoadingAnimation = new DoubleAnimation(131.95, 0, new Duration(TimeSpan.FromMilliseconds(400)))
                {
                    EasingFunction = new CircleEase()
                    {
                        EasingMode = EasingMode.EaseIn
                    }
                };
                // Same once-only guard as the other finite animations, because width and height
                // each raise Completed.
                var errorDisconnectedCompleted = false;
                stageTwoAnimation.Completed += (sender, args) =>
                {
                    if (errorDisconnectedCompleted)
                        return;
                    errorDisconnectedCompleted = true;
                    State = AnimationState.None;
                };
                ConnectedOuterEllipse.BeginAnimation(WidthProperty, stageTwoAnimation);
                ConnectedOuterEllipse.BeginAnimation(HeightProperty, stageTwoAnimation);
                DelayedAnimation(() => { ConnectedMainEllipse.BeginAnimation(WidthProperty, connectedMainAnimation); ConnectedMainEllipse.BeginAnimation(HeightProperty, connectedMainAnimation); }, 400);
                DelayedAnimation(() => { ConnectedLoadingEllipse.BeginAnimation(WidthProperty, connectedLoadingAnimation); ConnectedLoadingEllipse.BeginAnimation(HeightProperty, connectedLoadingAnimation); }, 800);
                var dropShadowEffect = new DropShadowEffect
                {
                    Color = Brushes.Black.Color,
                    Opacity = 0.25,
                    Direction = 100,
                    BlurRadius = 20,
                    ShadowDepth = 0
                };
                CharacterImage.Effect = dropShadowEffect;
            }
        }
    }
}
