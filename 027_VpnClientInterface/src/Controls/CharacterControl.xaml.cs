/*
 * Drives a WPF character view for a connection state: CharacterType and IsPremium choose an image
 * resource, and each change of CharacterType plays ring animations chosen from the previous and
 * the new type. Property changes pass through coerce callbacks and then Update, which routes by
 * the previous type to an UpdateFrom method. That method hands Begin methods to Animate, which
 * runs one at once when nothing is playing and otherwise queues it. Each finite animation sets the
 * shared animation state when it starts and sets it back to None when it completes, and that reset
 * runs the next queued action, so transitions play one after another. Say and Hush grow and shrink
 * a message bubble, and a timer hides the bubble five seconds after it is shown.
 */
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
using Velbelor.Windows.Interface.Common;

namespace Velbelor.Windows.Interface.Controls
{
    public sealed partial class CharacterControl
    {
        /// <summary>
        /// How long a message stays before the timer hides it; Say restarts this full period when
        /// the same text is repeated while shown.
        /// </summary>
        private const int MessageDisplayIntervalMs = 5000;
        /// <summary>
        /// Length of both the grow animation in Say and the shrink animation in Hush.
        /// </summary>
        private const int MessageAnimationIntervalMs = 500;

        /// <summary>
        /// Full diameters the three Connected rings grow to or shrink from; the connection pulse
        /// also settles to the main and loading sizes.
        /// </summary>
        private const double OuterCircleSize = 247.0;
        private const double MainCircleSize = 216.69;
        private const double LoadingCircleSize = 184.13;

        /// <summary>
        /// Changes first go through OnCharacterTypeCoerce, which can reject them; accepted changes
        /// reach Update, which picks animations from the previous type.
        /// </summary>
        public static readonly DependencyProperty CharacterTypeProperty =
            DependencyProperty.Register(
                "CharacterType",
                typeof(CharacterType),
                typeof(CharacterControl),
                new FrameworkPropertyMetadata(OnCharacterTypeChanged, OnCharacterTypeCoerce));

        /// <summary>
        /// Only selects which image resource is shown: when CharacterType has not changed since the
        /// last Update, no case in the UpdateFrom methods matches, so only the image is swapped.
        /// </summary>
        public static readonly DependencyProperty IsPremiumProperty = DependencyProperty.Register(
            "IsPremium",
            typeof(bool),
            typeof(CharacterControl),
            new FrameworkPropertyMetadata(OnIsPremiumChanged, OnIsPremiumCoerce));

        /// <summary>
        /// Repeating timer whose tick stops it again, so each start hides the bubble once.
        /// </summary>
        private readonly DispatcherTimer _messageTimer;

        /// <summary>
        /// Type that the control last updated to; Update routes on it and then overwrites it with
        /// the new type, so the first change is handled as coming from Disconnected.
        /// </summary>
        private CharacterType _oldCharacterType = CharacterType.Disconnected;
        /// <summary>
        /// Begin actions waiting for the current animation to end, run in order, one each time the
        /// state returns to None. It is not readonly because StopConnectionAnimation and
        /// BeginDismissError replace it with a filtered copy.
        /// </summary>
        private Queue<Action> _pendingAnimations = new Queue<Action>();

        private CharacterAnimationState _currentCharacterAnimationState;

        public CharacterControl()
        {
            InitializeComponent();

            // This DispatcherTimer constructor starts the timer at once, so it is stopped below
            // until Say first starts it.
            _messageTimer = new DispatcherTimer(
                TimeSpan.FromMilliseconds(MessageDisplayIntervalMs),
                DispatcherPriority.Normal,
                delegate
                {
                    // A DispatcherTimer keeps ticking, so it is stopped before hiding, which makes
                    // the tick fire once per start.
                    StopMessageTimer();
                    Hush();
                },
                Dispatcher);

            StopMessageTimer();
        }

        /// <summary>
        /// Raised with a null sender when the grow animation of BeginAnimateToConnect finishes; no
        /// other transition raises it.
        /// </summary>
        public event EventHandler ConnectedAnimationCompleted;

        public CharacterType CharacterType
        {
            get { return (CharacterType)GetValue(CharacterTypeProperty); }
            set { SetValue(CharacterTypeProperty, value); }
        }

        public bool IsPremium
        {
            get { return (bool)GetValue(IsPremiumProperty); }
            set { SetValue(IsPremiumProperty, value); }
        }

        /// <summary>
        /// The setter is what drains the queue: only a change from another state to None while
        /// actions wait dequeues one. The state is stored first, so the action sees None and then
        /// sets its own state. Example: Connected to Connecting runs BeginAnimateToDisconnect and
        /// queues BeginConnectionAnimation; 1200 ms later the outer ring's Completed sets None and
        /// the pulse starts. Setting None while the state is already None runs nothing.
        /// </summary>
        private CharacterAnimationState CurrentCharacterAnimationState
        {
            get
            {
                return _currentCharacterAnimationState;
            }
            set
            {
                if (_currentCharacterAnimationState != value &&
                    value == CharacterAnimationState.None &&
                    _pendingAnimations.Any())
                {
                    _currentCharacterAnimationState = value;
                    _pendingAnimations.Dequeue().Invoke();
                }
                else
                {
                    _currentCharacterAnimationState = value;
                }
            }
        }

        /// <summary>
        /// Returning UnsetValue rejects the incoming value and keeps the current one, so
        /// OnCharacterTypeChanged fires only for real changes.
        /// </summary>
        private static object OnCharacterTypeCoerce(DependencyObject d, object basevalue)
        {
            var characterControl = (CharacterControl)d;
            var newCharacter = (CharacterType)basevalue;
            if (characterControl.CharacterType == newCharacter)
            {
                return DependencyProperty.UnsetValue;
            }

            // An Error cannot be replaced by Disconnected, so the error image and rings stay until
            // another type arrives.
            if (characterControl.CharacterType == CharacterType.Error &&
                newCharacter == CharacterType.Disconnected)
            {
                return DependencyProperty.UnsetValue;
            }

            return basevalue;
        }

        private static void OnCharacterTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((CharacterControl)d).Update();
        }

        /// <summary>
        /// Rejects an unchanged value in the same way as the CharacterType coerce callback.
        /// </summary>
        private static object OnIsPremiumCoerce(DependencyObject d, object basevalue)
        {
            var characterControl = (CharacterControl)d;
            var newIsPremium = (bool)basevalue;
            return newIsPremium == characterControl.IsPremium
                ? DependencyProperty.UnsetValue
                : basevalue;
        }

        private static void OnIsPremiumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((CharacterControl)d).Update();
        }

        /// <summary>
        /// As async void with Task.Delay, it returns to the caller at once; when started on the UI
        /// thread, the await resumes there, so the action may touch elements. Nothing cancels the
        /// delay once it is started.
        /// </summary>
        private static async void ExecuteLater(Action action, int milliseconds)
        {
            await Task.Delay(milliseconds);
            action.Invoke();
        }

        /// <summary>
        /// Shows the message in a bubble sized to fit its text, and hides it
        /// MessageDisplayIntervalMs later.
        /// </summary>
        public void Say(string message)
        {
            // Repeating the text already shown only restarts the five-second countdown; the bubble
            // is not animated again.
            if (MessageText.Text == message && _messageTimer.IsEnabled)
            {
                StopMessageTimer();
                StartMessageTimer();
                return;
            }

            MessageText.Text = message;

            // The bubble size comes from measuring this detached TextBlock rather than
            // MessageText, so the result fits MessageText only while its font matches these
            // settings.
            var measuringTextBlock = new TextBlock
            {
                Text = message,
                FontSize = 12,
                FontFamily = new FontFamily("Segoe UI"),
                FontWeight = FontWeights.DemiBold,
                TextAlignment = TextAlignment.Center
            };

            // An unbounded measure gives the natural size without wrapping; Arrange then fills
            // ActualWidth and ActualHeight.
            measuringTextBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            measuringTextBlock.Arrange(new Rect(measuringTextBlock.DesiredSize));

            // Adds padding around the text: for example, text measuring 100 by 16 gives a bubble
            // 132 wide and 28 high.
            var height = measuringTextBlock.ActualHeight + 12;
            var width = measuringTextBlock.ActualWidth + 32;

            // Both sizes animate from 0 each time, so a new message while another is shown snaps
            // the bubble closed and grows it again.
            var heightAnimation = new DoubleAnimation(
                0,
                height,
                new Duration(TimeSpan.FromMilliseconds(MessageAnimationIntervalMs)))
            {
                EasingFunction = new BounceEase
                {
                    EasingMode = EasingMode.EaseOut,
                    Bounces = 0,
                    Bounciness = 9
                }
            };

            var widthAnimation = new DoubleAnimation(
                0,
                width,
                new Duration(TimeSpan.FromMilliseconds(MessageAnimationIntervalMs)))
            {
                EasingFunction = new BounceEase
                {
                    EasingMode = EasingMode.EaseOut,
                    Bounces = 0,
                    Bounciness = 9
                }
            };

            // BeginAnimation replaces any Say or Hush animation still running on these properties.
            MessageContainer.BeginAnimation(HeightProperty, heightAnimation);
            MessageContainer.BeginAnimation(WidthProperty, widthAnimation);
            StartMessageTimer();
        }

        private void StartMessageTimer()
        {
            _messageTimer.Start();
        }

        private void StopMessageTimer()
        {
            _messageTimer.Stop();
        }

        /// <summary>
        /// Shrinks the bubble from its present size to zero; the message timer's tick calls it.
        /// </summary>
        private void Hush()
        {
            // While an animation is applied, these read its current or held value; if none has
            // ever been applied, they are NaN (auto size) and are taken as 0.
            double height = MessageContainer.Height;
            double width = MessageContainer.Width;

            if (Double.IsNaN(height))
            {
                height = 0;
            }

            if (Double.IsNaN(width))
            {
                width = 0;
            }

            var heightAnimation = new DoubleAnimation(
                height,
                0,
                new Duration(TimeSpan.FromMilliseconds(MessageAnimationIntervalMs)))
            {
                EasingFunction = new BounceEase
                {
                    EasingMode = EasingMode.EaseIn,
                    Bounces = 0,
                    Bounciness = 9
                }
            };

            var widthAnimation = new DoubleAnimation(
                width,
                0,
                new Duration(TimeSpan.FromMilliseconds(MessageAnimationIntervalMs)))
            {
                EasingFunction = new BounceEase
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
        /// Runs the action now if no finite animation is playing, and otherwise queues it for the
        /// state setter, so the actions given in one Update run in the order given.
        /// </summary>
        private void Animate(Action action)
        {
            if (CurrentCharacterAnimationState == CharacterAnimationState.None)
            {
                action();
                return;
            }

            _pendingAnimations.Enqueue(action);
        }

        /// <summary>
        /// Builds the resource key from the type and the premium flag; for example, Connecting with
        /// IsPremium gives CharacterConnectingPremium. A type missing from the map throws
        /// KeyNotFoundException, and a key missing from the resources makes FindResource throw.
        /// </summary>
        private ImageSource GetCharacterImage()
        {
            var characterNameDictionary = new Dictionary<CharacterType, string>
            {
                { CharacterType.Connected, "Connected" },
                { CharacterType.Connecting, "Connecting" },
                { CharacterType.Disconnected, "Disconnected" },
                { CharacterType.Error, "Error" }
            };

            var imageNameBuilder = new StringBuilder("Character");
            imageNameBuilder.Append(characterNameDictionary[CharacterType]);

            if (IsPremium)
            {
                imageNameBuilder.Append("Premium");
            }

            return (ImageSource)FindResource(imageNameBuilder.ToString());
        }

        /// <summary>
        /// Runs after either property changes. The transition is chosen from the previous type
        /// before that type is overwritten, and the image is swapped at once even when the ring
        /// animations are only queued.
        /// </summary>
        private void Update()
        {
            switch (_oldCharacterType)
            {
                case CharacterType.Connected:
                    UpdateFromConnected();
                    break;
                case CharacterType.Connecting:
                    UpdateFromConnecting();
                    break;

                case CharacterType.Disconnected:
                    UpdateFromDisconnected();
                    break;
                case CharacterType.Error:
                    UpdateFromError();
                    break;
            }

            _oldCharacterType = CharacterType;
            CharacterImage.Source = GetCharacterImage();
        }

        /// <summary>
        /// To Connecting, the rings shrink first, and the pulse is queued behind the 1200 ms
        /// shrink.
        /// </summary>
        private void UpdateFromConnected()
        {
            switch (CharacterType)
            {
                case CharacterType.Disconnected:
                    Animate(BeginAnimateToDisconnect);
                    break;
                // Error grows the same ring elements again from zero with the error brushes, with
                // no shrink first.
                case CharacterType.Error:
                    Animate(BeginAnimateToError);
                    break;
                case CharacterType.Connecting:
                    Animate(BeginAnimateToDisconnect);
                    Animate(BeginConnectionAnimation);
                    break;
            }
        }

        /// <summary>
        /// The pulse never ends by itself, so each target first stops it or drops it from the queue
        /// before anything else can run.
        /// </summary>
        private void UpdateFromConnecting()
        {
            switch (CharacterType)
            {
                case CharacterType.Connected:
                    StopConnectionAnimation();
                    Animate(BeginAnimateToConnect);
                    break;
                // Only the pulse is stopped; no Connected rings were grown, so nothing shrinks.
                case CharacterType.Disconnected:
                    StopConnectionAnimation();
                    break;
                case CharacterType.Error:
                    StopConnectionAnimation();
                    Animate(BeginAnimateToError);
                    break;
            }
        }

        /// <summary>
        /// Connected has no case here, so going from Disconnected straight to Connected changes the
        /// image without growing rings.
        /// </summary>
        private void UpdateFromDisconnected()
        {
            switch (CharacterType)
            {
                case CharacterType.Connecting:
                    Animate(BeginConnectionAnimation);
                    break;
                case CharacterType.Error:
                    Animate(BeginAnimateToError);
                    break;
            }
        }

        /// <summary>
        /// From Error, only Connecting animates: the rings shrink, then the pulse starts once the
        /// shrink ends. Connected only swaps the image, and Disconnected never arrives because the
        /// coerce callback rejects it.
        /// </summary>
        private void UpdateFromError()
        {
            if (CharacterType == CharacterType.Connecting)
            {
                Animate(BeginDismissError);
                Animate(BeginConnectionAnimation);
            }
        }

        /// <summary>
        /// Delegates made from the same method on this instance compare equal, so Contains and the
        /// filter find a queued pulse. If one is queued, it is removed and the other actions keep
        /// their order; otherwise the running pulse is cleared and the state is set to None, which
        /// also starts the next queued action.
        /// </summary>
        private void StopConnectionAnimation()
        {
            if (_pendingAnimations.Contains(BeginConnectionAnimation))
            {
                _pendingAnimations = new Queue<Action>(_pendingAnimations.Where(x =>
                    x != BeginConnectionAnimation));
            }
            else
            {
                // BeginAnimation with null removes the animation, so the ellipses return to their
                // unanimated sizes.
                LoadingEllipse.BeginAnimation(WidthProperty, null);
                LoadingEllipse.BeginAnimation(HeightProperty, null);
                MainEllipse.BeginAnimation(WidthProperty, null);
                MainEllipse.BeginAnimation(HeightProperty, null);
                CurrentCharacterAnimationState = CharacterAnimationState.None;
            }
        }

        /// <summary>
        /// Sets the connected brushes on the Connected rings and grows them from zero: outer over
        /// 1200 ms, main over 800 ms, loading over 400 ms, all starting together.
        /// </summary>
        private void BeginAnimateToConnect()
        {
            CurrentCharacterAnimationState = CharacterAnimationState.AnimatingToConnect;

            // BeginAnimateToError sets brushes on these same ellipses, so each grow has to set its
            // own brushes.
            ConnectedOuterEllipse.Fill = new SolidColorBrush(Color.FromRgb(0x00, 0x5A, 0xFF));
            ConnectedMainEllipse.Fill = new SolidColorBrush(Color.FromRgb(0x40, 0x83, 0xFF));
            ConnectedMainEllipse.Stroke = new SolidColorBrush(Color.FromRgb(0x5B, 0x94, 0xFF));
            ConnectedLoadingEllipse.Fill = new SolidColorBrush(Color.FromRgb(0x6E, 0xA0, 0xFD));
            ConnectedMainEllipse.Stroke = new SolidColorBrush(Color.FromRgb(0x83, 0xAF, 0xFF));

            var connectedOuterAnimation = new DoubleAnimation(
                0,
                OuterCircleSize,
                new Duration(TimeSpan.FromMilliseconds(1200)))
            {
                EasingFunction = new CircleEase
                {
                    EasingMode = EasingMode.EaseOut
                }
            };

            var connectedMainAnimation = new DoubleAnimation(
                0,
                MainCircleSize,
                new Duration(TimeSpan.FromMilliseconds(800)))
            {
                EasingFunction = new CircleEase
                {
                    EasingMode = EasingMode.EaseOut
                }
            };

            var connectedLoadingAnimation = new DoubleAnimation(
                0,
                LoadingCircleSize,
                new Duration(TimeSpan.FromMilliseconds(400)))
            {
                EasingFunction = new CircleEase
                {
                    EasingMode = EasingMode.EaseOut
                }
            };

            // Only the longest animation, the outer ring at 1200 ms, signals the end, so the
            // smaller rings are finished by the time the state goes back to None.
            // Completed fires once per clock, and the animation runs on both Width and Height.
            var completedHandled = false;
            connectedOuterAnimation.Completed += delegate
            {
                if (completedHandled)
                {
                    return;
                }

                completedHandled = true;
                CurrentCharacterAnimationState = CharacterAnimationState.None;
                ConnectedAnimationCompleted?.Invoke(null, new EventArgs());
            };

            ConnectedOuterEllipse.BeginAnimation(WidthProperty, connectedOuterAnimation);
            ConnectedOuterEllipse.BeginAnimation(HeightProperty, connectedOuterAnimation);

            ConnectedMainEllipse.BeginAnimation(WidthProperty, connectedMainAnimation);
            ConnectedMainEllipse.BeginAnimation(HeightProperty, connectedMainAnimation);

            ConnectedLoadingEllipse.BeginAnimation(WidthProperty, connectedLoadingAnimation);
            ConnectedLoadingEllipse.BeginAnimation(HeightProperty, connectedLoadingAnimation);
        }

        /// <summary>
        /// Shrinks the Connected rings back to zero, whichever brushes they carry. The starts are
        /// staggered so that all three end together: outer runs from 0 to 1200 ms, main from 400 to
        /// 1200 ms and loading from 800 to 1200 ms, which lets the outer ring's completion mark the
        /// end of the whole shrink.
        /// </summary>
        private void BeginAnimateToDisconnect()
        {
            CurrentCharacterAnimationState = CharacterAnimationState.AnimatingToDisconnect;

            var connectedOuterAnimation = new DoubleAnimation(
                OuterCircleSize,
                0,
                new Duration(TimeSpan.FromMilliseconds(1200)))
            {
                EasingFunction = new CircleEase
                {
                    EasingMode = EasingMode.EaseIn
                }
            };

            var connectedMainAnimation = new DoubleAnimation(
                MainCircleSize,
                0,
                new Duration(TimeSpan.FromMilliseconds(800)))
            {
                EasingFunction = new CircleEase
                {
                    EasingMode = EasingMode.EaseIn
                }
            };

            var connectedLoadingAnimation = new DoubleAnimation(
                LoadingCircleSize,
                0,
                new Duration(TimeSpan.FromMilliseconds(400)))
            {
                EasingFunction = new CircleEase
                {
                    EasingMode = EasingMode.EaseIn
                }
            };

            // The single reset to None lets an action queued behind the shrink, such as the pulse
            // after Connected to Connecting, start when the shrink ends.
            var completedHandled = false;
            connectedOuterAnimation.Completed += delegate
            {
                if (completedHandled)
                {
                    return;
                }

                completedHandled = true;
                CurrentCharacterAnimationState = CharacterAnimationState.None;
            };

            ConnectedOuterEllipse.BeginAnimation(WidthProperty, connectedOuterAnimation);
            ConnectedOuterEllipse.BeginAnimation(HeightProperty, connectedOuterAnimation);

            // Until these delayed starts fire, the main and loading rings keep their full size.
            ExecuteLater(
                () =>
                {
                    ConnectedMainEllipse.BeginAnimation(WidthProperty, connectedMainAnimation);
                    ConnectedMainEllipse.BeginAnimation(HeightProperty, connectedMainAnimation);
                },
                400);

            ExecuteLater(
                () =>
                {
                    ConnectedLoadingEllipse.BeginAnimation(WidthProperty, connectedLoadingAnimation);
                    ConnectedLoadingEllipse.BeginAnimation(HeightProperty, connectedLoadingAnimation);
                },
                800);
        }

        /// <summary>
        /// Grows the same Connected rings as BeginAnimateToConnect, using the error brushes and the
        /// same 1200, 800 and 400 ms timings, but raises no ConnectedAnimationCompleted.
        /// </summary>
        private void BeginAnimateToError()
        {
            CurrentCharacterAnimationState = CharacterAnimationState.AnimatingToError;

            ConnectedOuterEllipse.Fill = new SolidColorBrush(Color.FromRgb(0xFF, 0x5E, 0x5E));
            ConnectedMainEllipse.Fill = new SolidColorBrush(Color.FromRgb(0xFF, 0x86, 0x86));
            ConnectedMainEllipse.Stroke = new SolidColorBrush(Color.FromRgb(0xFF, 0x96, 0x96));
            ConnectedLoadingEllipse.Fill = new SolidColorBrush(Color.FromRgb(0xf7, 0x9E, 0x9E));
            ConnectedMainEllipse.Stroke = new SolidColorBrush(Color.FromRgb(0xff, 0xac, 0xac));

            var connectedOuterAnimation = new DoubleAnimation(
                0,
                OuterCircleSize,
                new Duration(TimeSpan.FromMilliseconds(1200)))
            {
                EasingFunction = new CircleEase
                {
                    EasingMode = EasingMode.EaseOut
                }
            };

            var connectedMainAnimation = new DoubleAnimation(
                0,
                MainCircleSize,
                new Duration(TimeSpan.FromMilliseconds(800)))
            {
                EasingFunction = new CircleEase
                {
                    EasingMode = EasingMode.EaseOut
                }
            };

            var connectedLoadingAnimation = new DoubleAnimation(
                0,
                LoadingCircleSize,
                new Duration(TimeSpan.FromMilliseconds(400)))
            {
                EasingFunction = new CircleEase
                {
                    EasingMode = EasingMode.EaseOut
                }
            };

            var completedHandled = false;
            connectedOuterAnimation.Completed += delegate
            {
                if (completedHandled)
                {
                    return;
                }

                completedHandled = true;
                CurrentCharacterAnimationState = CharacterAnimationState.None;
            };

            ConnectedOuterEllipse.BeginAnimation(WidthProperty, connectedOuterAnimation);
            ConnectedOuterEllipse.BeginAnimation(HeightProperty, connectedOuterAnimation);

            ConnectedMainEllipse.BeginAnimation(WidthProperty, connectedMainAnimation);
            ConnectedMainEllipse.BeginAnimation(HeightProperty, connectedMainAnimation);

            ConnectedLoadingEllipse.BeginAnimation(WidthProperty, connectedLoadingAnimation);
            ConnectedLoadingEllipse.BeginAnimation(HeightProperty, connectedLoadingAnimation);
        }

        /// <summary>
        /// Starts the pulse on MainEllipse and LoadingEllipse, which are separate from the
        /// Connected rings. The state stays AnimatingConnection because these animations repeat
        /// forever and never complete, so anything animated after the pulse waits in the queue
        /// until StopConnectionAnimation resets the state.
        /// </summary>
        private void BeginConnectionAnimation()
        {
            CurrentCharacterAnimationState = CharacterAnimationState.AnimatingConnection;

            // Each cycle eases from a larger diameter down to the rest size over 2500 ms and back
            // again, 5000 ms in all; the loading ring runs from 211.69 to 184.13 with five
            // oscillations, and the main ring below runs from 240 to 216.69 with three.
            var loadingCircleAnimation = new DoubleAnimation(
                211.69,
                LoadingCircleSize,
                new Duration(TimeSpan.FromMilliseconds(2500)))
            {
                RepeatBehavior = RepeatBehavior.Forever,
                AutoReverse = true,
                EasingFunction = new ElasticEase
                {
                    EasingMode = EasingMode.EaseOut,
                    Oscillations = 5
                }
            };

            LoadingEllipse.BeginAnimation(WidthProperty, loadingCircleAnimation);
            LoadingEllipse.BeginAnimation(HeightProperty, loadingCircleAnimation);

            var mainCircleAnimation = new DoubleAnimation(
                240,
                MainCircleSize,
                new Duration(TimeSpan.FromMilliseconds(2500)))
            {
                RepeatBehavior = RepeatBehavior.Forever,
                AutoReverse = true,
                EasingFunction = new ElasticEase
                {
                    EasingMode = EasingMode.EaseOut,
                    Oscillations = 3
                }
            };

            MainEllipse.BeginAnimation(WidthProperty, mainCircleAnimation);
            MainEllipse.BeginAnimation(HeightProperty, mainCircleAnimation);
        }

        /// <summary>
        /// Removes the error rings before a connection pulse. If a BeginAnimateToError is still
        /// queued, it is only removed from the queue, nothing animates and the state is left as it
        /// is. Otherwise the rings shrink with the same staggered timing as
        /// BeginAnimateToDisconnect and end together at 1200 ms.
        /// </summary>
        private void BeginDismissError()
        {
            if (_pendingAnimations.Contains(BeginAnimateToError))
            {
                _pendingAnimations = new Queue<Action>(_pendingAnimations.Where(x =>
                    x != BeginAnimateToError));
            }
            else
            {
                CurrentCharacterAnimationState = CharacterAnimationState.DismissingError;

                var connectedOuterAnimation = new DoubleAnimation(
                    OuterCircleSize,
                    0,
                    new Duration(TimeSpan.FromMilliseconds(1200)))
                {
                    EasingFunction = new CircleEase
                    {
                        EasingMode = EasingMode.EaseIn
                    }
                };

                var connectedMainAnimation = new DoubleAnimation(
                    MainCircleSize,
                    0,
                    new Duration(TimeSpan.FromMilliseconds(800)))
                {
                    EasingFunction = new CircleEase
                    {
                        EasingMode = EasingMode.EaseIn
                    }
                };

                var connectedLoadingAnimation = new DoubleAnimation(
                    LoadingCircleSize,
                    0,
                    new Duration(TimeSpan.FromMilliseconds(400)))
                {
                    EasingFunction = new CircleEase
                    {
                        EasingMode = EasingMode.EaseIn
                    }
                };

                var completedHandled = false;
                connectedOuterAnimation.Completed += delegate
                {
                    if (completedHandled)
                    {
                        return;
                    }

                    completedHandled = true;
                    CurrentCharacterAnimationState = CharacterAnimationState.None;
                };

                ConnectedOuterEllipse.BeginAnimation(WidthProperty, connectedOuterAnimation);
                ConnectedOuterEllipse.BeginAnimation(HeightProperty, connectedOuterAnimation);

                ExecuteLater(
                    () =>
                    {
                        ConnectedMainEllipse.BeginAnimation(WidthProperty, connectedMainAnimation);
                        ConnectedMainEllipse.BeginAnimation(HeightProperty, connectedMainAnimation);
                    },
                    400);

                ExecuteLater(
                    () =>
                    {
                        ConnectedLoadingEllipse.BeginAnimation(WidthProperty, connectedLoadingAnimation);
                        ConnectedLoadingEllipse.BeginAnimation(HeightProperty, connectedLoadingAnimation);
                    },
                    800);
            }
        }
    }
}
