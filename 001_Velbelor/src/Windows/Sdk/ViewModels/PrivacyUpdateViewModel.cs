/*
 * Backs the screen that announces a privacy policy update. The constructor checks both injected
 * services and starts loading the policy's effective date in the background. Navigation then reads
 * a notes value from the navigation parameters, records a view event carrying it, and marks the
 * popup as shown through the same update service. Three commands each record the click and a
 * screen view. One then continues the application launch, and the other two open one of two fixed
 * web addresses in the browser.
 */
using Foundation.Common;
using Prism.Regions;
using System;
using Prism.Commands;
using System.Windows.Input;
using System.Threading.Tasks;
using Velbelor.Windows.Interface.Tracking;
using Velbelor.Windows.Interface.ViewModels;
using Velbelor.Windows.Services.PrivacyPolicyUpdate;
using Velbelor.Windows.Sdk.Launch;

namespace Velbelor.Windows.Sdk.ViewModels
{
	using static Velbelor.Windows.Sdk.Common.Guard;


    /// <summary>
    /// Every dependency arrives through the constructor and is kept in a readonly field, which is
    /// read back through the private properties at the end of the class.
    /// </summary>
    internal sealed class PrivacyUpdateViewModel : VelbelorViewModelBase
    {
        /// <summary>
        /// Built once by the static initializer as the target of PrivacyPolicyCommand; a string
        /// that Uri cannot parse would make the whole type fail to initialize.
        /// </summary>
        private static readonly Uri PrivacyPolicyUrl = new Uri("AAAAAAAAABUUGIKJHFCIIKAAAACGAAAACCAAAAAHAAAHJAHAEJAEMAJALGJAJIMPOFLKNNBOHGPKONPMPFLJGOBOLPDHLFLIKIJPAACJNHAMGKJJCJLACOJNJBGJBDHIPDONKOPDJNEJE");
        
        private static readonly Uri BlogUrl = new Uri("AAAAAAAAABMEAAALBHOBAAAAKDKCABAACAAGAACGABAFLABKAAAABBFKBJDFJOGDKEHNAJEJFGOGGLHIDEPNEHCNLMGGKINEJFOBGBMAMGDFKMDCKAFOKOFOPFPEPGPJLAFHBHFODCINGFMCHAMAFGANAPIHALPCLJBANGHIGCACDAGNEEBP");

        /// <summary>
        /// Backing field for EffectiveDate; only LoadEffectiveDateAsync writes it, through the
        /// private setter.
        /// </summary>
        private DateTimeOffset effectiveDate;

        private readonly IApplicationLaunchStrategy applicationLaunchStrategy;

        private readonly IPrivacyPolicyUpdateService privacyPolicyUpdateService;

        public PrivacyUpdateViewModel(IApplicationLaunchStrategy applicationLaunchStrategy,
            IPrivacyPolicyUpdateService privacyPolicyUpdateService)
        {
            // ArgumentNotNull hands back its argument, so the check and the assignment form one
            // expression, and the background load below starts only after both fields are
            // assigned.
            this.applicationLaunchStrategy = ArgumentNotNull(applicationLaunchStrategy, "AAAAAAAAADKABKAMMBGDEDBEDJJBJLCIOBEDKOGNMIJKPPDDOBHMJNEFICOPPEMGOAODHJKAFOAIEJCOAJPFABHJLJJJAOEBGBDCGADGEDAHBKLIOLHLCIAMBMBOCPCHJAGNJNEKFILMCIMKNLMAMBIGFCBGCJAGMICBHJFHPIIC");
            this.privacyPolicyUpdateService = ArgumentNotNull(privacyPolicyUpdateService, "AAAAAAAAABIDAAALBHOBCJBJFKJIEKNCHPHPJOPFIPMOCDJCLFLDPEAHFBOALJOPIDCBEFMGPBHEFOJJGADJCIFEIPDAFEPJJEKNKNIHPPJFLIPDJOJLKAIFOJKGFEJBDMFFMOKJMALADBHPGBEMGHCAHJJJPDFFFNJDHKKKNMIAEBIAP");

            // Loads the date on a worker thread without awaiting, so EffectiveDate stays
            // default(DateTimeOffset) until the query finishes. The setter raises a change
            // notification, so bindings read earlier pick up the loaded value; a failure
            // in the query is not observed here.
            Task.Run(LoadEffectiveDateAsync);
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Checked first, ahead of the base call and the parameter lookup below, both of which
            // use the context.
            ArgumentNotNull<NavigationContext>(
                navigationContext, "AAAAAAAAACIHACGDBJIKCEFEHECEGEEBBPPCOGCMGCMBHFOIAGKDFHCIPLBBBHDDBBAMCGJONCKFJPOOCIJNEPAPPFKJBHPOHOODKBHCAEHFPMLOOIKMDPJDGBOBFBHKEBCNNCLOBOPDKFDPBBKPIGJJDAONAGNLNFHDHLDPFBFPGCACDNKBEEKKIHGO");
            
            base.OnNavigatedTo(navigationContext);
            
            // The parameter value is cast straight to string, so a value of any other type throws
            // InvalidCastException here, before the view is tracked or the popup is marked shown;
            // a null value passes through as null.
            Notes = (string)navigationContext.Parameters["AAAAAAAAACOLAAAKBHOACKAGGHAIIBPFNNGLPOBLKBJKHDIIMMFHNIJKMHCMIDEGPGKACEPEAKDHPLPAHAOOHMFHLHKHOLLKNMDDKPGKKLFFCJKLIDJLPCJLMBFLFEPLAAOEOMLILHDNLNGENGIDPEDOCAEKIJEACKMODCCJNDJFOFLKDCHIGBPI"];
            
            TrackUIViewEvent("AAAAAAAACNANAABJBHOBDKAJCJIIDJJCFLIDOEPNLAPPFCGBLFELFICCJICGPEHOGMNNLKGMPMOFPNFCCDJDDLNLDPDMILACJDJDFDKDKFDOEDGKEPDDGEIEFGFBDPKJKKMDHOFPAGLILKJGCKLHPPENOFGIGEHHBBCFMHFOJNMFJFLH", Notes);
            // Recorded on every navigation to this view, after the view event, through the same
            // service that supplies the effective date.
            PrivacyPolicyUpdateService.SetPrivacyPolicyPopupShown();
        }

        private async Task LoadEffectiveDateAsync()
        {
            // Of the returned info, only its EffectiveDate is used by this view model.
            var info = await PrivacyPolicyUpdateService.QueryPrivacyPolicyUpdateInfo();
            
            EffectiveDate = info.EffectiveDate;
        }

        /// <summary>
        /// Bindings can only read this; the background load is the one writer, through the private
        /// setter.
        /// </summary>
        public DateTimeOffset EffectiveDate
        {
            get
            {
                return effectiveDate;
            }
            private set
            {
                SetProperty(ref effectiveDate, value);
            }
        }

        public ICommand GotItCommand
        {
            get
            {
                // The getter builds a new DelegateCommand on every read, so each binding that
                // reads the property gets its own instance; the two commands below work the same
                // way.
                return new DelegateCommand<UIEventDescription>(
                    description =>
                    {
                        // All three commands follow the same order: record the click with the
                        // description passed as the command parameter, then a screen view, then
                        // the command's own action.
                        TrackUIClickEvent(description);
                        AnalyticsService.ScreenView("AAAAAAAAACLEACNIGKEGNGECLNMEJIMOADAOIBJJBCAGOKPPCOGKDJGBKNGMPEIIGLGAJBGNPPJJABMGDLHAPNLKLDFNPMNDFODHLHIOLMGLHHBCLIBMMJHKIJPJFPJKLHJCOAHGENKPOIIIJJLNFBFLPGNMOMMDBLJCNHNFFDANPAIL");
                        
                        // Moves the launch past this screen; the popup was already marked shown in
                        // OnNavigatedTo.
                        ApplicationLaunchStrategy.ContinueLaunch();
                    });
            }
        }

        public ICommand PrivacyPolicyCommand
        {
            get
            {
                return new DelegateCommand<UIEventDescription>(
                    description =>
                    {
                        TrackUIClickEvent(description);
                        AnalyticsService.ScreenView("AAAAAAAAACDIABEKBEKDBKOICPMNJHIEFBKENEIEJFCHNCMBNFCDPBDGDNKEDHLBCHHHIJJEOGIJMCHMGNLEKPNOGLEFEENAIAOCPABBMPPMNMLCHJEIGIMHCEIHDCPAJDLFLBKACLNKMPKKEONNIICBFIADGPKLJLMPNBJKHIDICCIBNCPEFPAFHJ");
                        
                        // Opening the policy leaves the launch where it is; only GotItCommand
                        // continues it.
                        BrowserService.OpenUrl(PrivacyPolicyUrl);
                    });
            }
        }

        public ICommand BlogCommand
        {
            get
            {
                return new DelegateCommand<UIEventDescription>(
                    description =>
                    {
                        TrackUIClickEvent(description);
                        AnalyticsService.ScreenView("AAAAAAAAABMFAIGNJABLFLBKBKKMHMBBMKLBKBGHKFCFHKGGEAIDMKLPLBDGGLFHOBLPIGONPHMBAMJLNMMIEGFNJENKEKGOHFCGHIMJDIIPNMLDONHLPGJOIPPCAFMLMBCKLFIBCKMOPMAIAJMKBANFKGIONIOAEJPCHJIHBEJGIBPMDODBLIP");
                        
                        BrowserService.OpenUrl(BlogUrl);
                    });
            }
        }

        private IApplicationLaunchStrategy ApplicationLaunchStrategy
        {
            get
            {
                return applicationLaunchStrategy;
            }
        }

        private IPrivacyPolicyUpdateService PrivacyPolicyUpdateService
        {
            get
            {
                return privacyPolicyUpdateService;
            }
        }
        
    }
}
