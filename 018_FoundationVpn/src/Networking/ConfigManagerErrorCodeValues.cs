namespace Foundation.Common.Networking
{
    /// <summary>
    /// Device status codes that Windows Configuration Manager reports for a device; the numeric
    /// values must match the codes the system returns.
    /// </summary>
    public enum ConfigManagerErrorCode
    {
        /// <summary>
        ///     Device is working properly.
        /// </summary>
        ThisDeviceIsWorkingProperly = 0,

        /// <summary>
        ///     Device is not configured correctly.
        /// </summary>
        ThisDeviceIsNotConfiguredCorrectly = 0x1,

        /// <summary>
        ///     Windows cannot load the driver for this device.
        /// </summary>
        WindowsCannotLoadTheDriverForThisDevice = 0x2,

        /// <summary>
        ///     Driver for this device might be corrupted, or the system may
        ///     be low on memory or other resources.
        /// </summary>
        TheDriverForThisDeviceMightBeCorruptedOrYourSystemMayBeRunningLowOnMemoryOrOtherResources = 0x3,

        /// <summary>
        ///     Device is not working properly. One of its drivers or the registry
        ///     might be corrupted.
        /// </summary>
        ThisDeviceIsNotWorkingProperlyOneOfItsDriversOrYourRegistryMightBeCorrupted = 0x4,

        /// <summary>
        ///     Driver for the device requires a resource that Windows cannot manage.
        /// </summary>
        TheDriverForThisDeviceNeedsAResourceThatWindowsCannotManage = 0x5,

        /// <summary>
        ///     Boot configuration for the device conflicts with other devices.
        /// </summary>
        TheBootConfigurationForThisDeviceConflictsWithOtherDevices = 0x6,

        /// <summary>
        ///     Cannot filter.
        /// </summary>
        CannotFilter = 0x7,

        /// <summary>
        ///     Driver loader for the device is missing.
        /// </summary>
        TheDriverLoaderForTheDeviceIsMissing = 0x8,

        /// <summary>
        ///     Device is not working properly. The controlling
        ///     firmware is incorrectly reporting the resources
        ///     for the device.
        /// </summary>
        ThisDeviceIsNotWorkingProperlyBecauseTheControllingFirmwareIsReportingTheResourcesForTheDeviceIncorrectly = 0x9,

        /// <summary>
        ///     Device cannot start.
        /// </summary>
        ThisDeviceCannotStart = 0xA,

        /// <summary>
        ///     Device failed.
        /// </summary>
        ThisDeviceFailed = 0xB,

        /// <summary>
        ///     Device cannot find enough free resources that it can use.
        /// </summary>
        ThisDeviceCannotFindEnoughFreeResourcesThatItCanUse = 0xC,

        /// <summary>
        ///     Windows cannot verify the device's resources.
        /// </summary>
        WindowsCannotVerifyThisDeviceSResources = 0xD,

        /// <summary>
        ///     Device cannot work properly until you restart your computer.
        /// </summary>
        ThisDeviceCannotWorkProperlyUntilYouRestartYourComputer = 0xE,

        /// <summary>
        ///     Device is not working properly because there is probably a re-enumeration problem.
        /// </summary>
        ThisDeviceIsNotWorkingProperlyBecauseThereIsProbablyAReEnumerationProblem = 0xF,

        /// <summary>
        ///     Windows cannot identify all of the resources that the device uses.
        /// </summary>
        WindowsCannotIdentifyAllTheResourcesThisDeviceUses = 0x10,

        /// <summary>
        ///     Device is asking for an unknown resource type.
        /// </summary>
        ThisDeviceIsAskingForAnUnknownResourceType = 0x11,

        /// <summary>
        ///     Reinstall the drivers for this device.
        /// </summary>
        ReinstallTheDriversForThisDevice = 0x12,

        /// <summary>
        ///     Failure using the VxD loader.
        /// </summary>
        FailureUsingTheVxDLoader = 0x13,

        /// <summary>
        ///     Your registry might be corrupted.
        /// </summary>
        YourRegistryMightBeCorrupted = 0x14,

        /// <summary>
        ///     System failure: Try changing the driver for this device. If that
        ///     does not work, see your hardware documentation. Windows is removing this device.
        /// </summary>
        SystemFailureTryChangingTheDriverForThisDeviceIfThatDoesNotWorkSeeYourHardwareDocumentationWindowsIsRemovingThisDevice = 0x15,

        /// <summary>
        ///     Device is disabled.
        /// </summary>
        ThisDeviceIsDisabled = 0x16,

        /// <summary>
        ///     System failure: Try changing the driver for this device.
        ///     If that doesn't work, see your hardware documentation.
        /// </summary>
        SystemFailureTryChangingTheDriverForThisDeviceIfThatDoesnTWorkSeeYourHardwareDocumentation = 0x17,

        /// <summary>
        ///     Device is not present is not working properly or does not have all of its drivers installed.
        /// </summary>
        ThisDeviceIsNotPresentIsNotWorkingProperlyOrDoesNotHaveAllItsDriversInstalled = 0x18,

        /// <summary>
        ///     Windows is still setting up this device.
        /// </summary>
        WindowsIsStillSettingUpThisDevice = 0x19,

        /// <summary>
        ///     Windows is still setting up this device.
        /// </summary>
        WindowsIsStillSettingUpThisDevice0 = 0x1A,

        /// <summary>
        ///     Device does not have valid log configuration.
        /// </summary>
        ThisDeviceDoesNotHaveValidLogConfiguration = 0x1B,

        /// <summary>
        ///     Drivers for this device are not installed.
        /// </summary>
        TheDriversForThisDeviceAreNotInstalled = 0x1C,

        /// <summary>
        ///     Device is disabled because the firmware of the device
        ///     did not give it the required resources.
        /// </summary>
        ThisDeviceIsDisabledBecauseTheFirmwareOfTheDeviceDidNotGiveItTheRequiredResources = 0x1D,

        /// <summary>
        ///     Device is using an interrupt request (IRQ) resource that another
        ///     device is using.
        /// </summary>
        ThisDeviceIsUsingAnInterruptRequestIrqResourceThatAnotherDeviceIsUsing = 0x1E,

        /// <summary>
        ///     Device is not working properly. Windows cannot load the drivers
        ///     required for this device.
        /// </summary>
        ThisDeviceIsNotWorkingProperlyBecauseWindowsCannotLoadTheDriversRequiredForThisDevice = 0x1F,

        /// <summary>
        ///     Placeholder to avoid possible NULL enum and not serialize error.
        /// </summary>
        NullEnumValue = 0x20,
    }
}
