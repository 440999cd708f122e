/*
 * Defines fixed value sets for print mode, discount tier, mail class, mail service, piece shape
 * and sort type. Every member has an explicit integer, so reordering members does not change the
 * number a member stands for. MailClass and MailService attach display text through
 * DescriptionAttribute, which is why System.ComponentModel is imported.
 */
#region Using Directives...
using System.ComponentModel;
#endregion

namespace TorsaVel
{
    /// <summary>
    /// Only 2 and 4 are named, so an unassigned field of this type holds 0, which matches no
    /// member, and Enum.IsDefined returns false for it.
    /// </summary>
    public enum AppMode
    {
        DymoRoll = 2, // Indicates the user is printing an address label ONLY.
        Sheets356_2 = 4, // Indicates the user is printing onto some type of sheet. Could be either address, stamp or both address and stamp.
    }

    /// <summary>
    /// Retail is 0, so a field of this type that is never assigned reads as Retail.
    /// </summary>
    public enum DiscountLevel
    {
        // Can be changed, but cannot be re-calculated.
        Retail = 0,
        CommercialBase = 1,
        CommercialPlus = 2,
        Custom = 3,
    }

    /// <summary>
    /// Display text comes from each member's DescriptionAttribute, read by reflection, not from the
    /// member name; Express, for example, carries the text Priority Mail Express.
    /// </summary>
    public enum MailClass
    {
        [Description("None")]
        None = 0,
        [Description("Bound Printed Matter")]
        BoundPrintedMatter = 1,
        [Description("Priority Mail Express")]
        Express = 2,
        [Description("First-Class Mail")]
        First = 3,
        [Description("Library Mail")]
        LibraryMail = 4,
        [Description("Media Mail")]
        MediaMail = 5,
        [Description("Parcel Post")]
        ParcelPost = 6,
        [Description("Parcel Select")]
        ParcelSelect = 7,
        [Description("Parcel Select DBMC Machinable")]
        ParcelSelectDBMCMachinable = 8,
        [Description("Parcel Select DBMC Nonmachinable")]
        ParcelSelectDBMCNonmachinable = 9,
        [Description("Parcel Select DDU Destination Entry")]
        ParcelSelectDDUDestinationEntry = 10,
        [Description("Parcel Select SCF Destination Entry")]
        ParcelSelectSCFDestinationEntry = 11,
        [Description("Priority Mail")]
        Priority = 12,
        [Description("Priority Mail Express International")]
        ExpressMailInternational = 13,
        [Description("Priority Mail International")]
        PriorityMailInternational = 14,
        /// <summary>
        /// Shares its Description text with ExpressMailInternational, and IntlGPM and IntlAirParcel
        /// share the text of PriorityMailInternational, so that text alone cannot be mapped back to
        /// one member.
        /// </summary>
        [Description("Priority Mail Express International")]
        IntlGEM = 15,
        [Description("Priority Mail International")]
        IntlGPM = 16,
        [Description("Priority Mail International")]
        IntlAirParcel = 17,
    }

    /// <summary>
    /// Integers differ from MailClass for members of the same name: First is 3 in MailClass but 6
    /// here, so casting MailClass.First through int to MailService gives ExpressFlatRateBox, not
    /// First.
    /// </summary>
    public enum MailService
    {
        [Description("None")]
        None = 0,
        [Description("Bound Printed Matter")]
        BoundPrintedMatter = 1,
        [Description("Priority Mail Express")]
        Express = 2,
        [Description("Priority Mail Express Flat Rate Envelope")]
        ExpressFlatRateEnvelope = 3,
        [Description("Priority Mail Express Legal Flat Rate Envelope")]
        ExpressLegalFlatRateEnvelope = 4,
        [Description("Priority Mail Express Flat Rate Box")]
        ExpressFlatRateBox = 5,
        [Description("First-Class Mail")]
        First = 6,
        [Description("Library Mail")]
        LibraryMail = 7,
        [Description("Media Mail")]
        MediaMail = 8,
        [Description("Parcel Post")]
        ParcelPost = 9,
        [Description("Parcel Post Inter-BMC Machinable")]
        ParcelPostInterBMCMachinable = 10,
        [Description("Parcel Post Inter-BMC Nonmachinable")]
        ParcelPostInterBMCNonmachinable = 11,
        [Description("Parcel Post Intra-BMC Machinable")]
        ParcelPostIntraBMCMachinable = 12,
        [Description("Parcel Post Intra-BMC Nonmachinable")]
        ParcelPostIntraBMCNonmachinable = 13,
        [Description("Parcel Select")]
        ParcelSelect = 14,
        [Description("Parcel Select DBMC Machinable")]
        ParcelSelectDBMCMachinable = 15,
        [Description("Parcel Select DBMC Nonmachinable")]
        ParcelSelectDBMCNonmachinable = 16,
        [Description("Parcel Select DDU Destination Entry")]
        ParcelSelectDDUDestinationEntry = 17,
        [Description("Parcel Select SCF Destination Entry")]
        ParcelSelectSCFDestinationEntry = 18,
        [Description("Postcard")]
        Postcard = 19,
        [Description("Priority Mail")]
        Priority = 20,
        [Description("Priority Mail Flat Rate Envelope")]
        PriorityFlatRateEnvelope = 21,
        [Description("Priority Mail Legal Flat Rate Envelope")]
        PriorityLegalFlatRateEnvelope = 22,
        [Description("Priority Mail Medium Flat Rate Box")]
        PriorityFlatRateBox = 23,
        [Description("Priority Mail Small Flat Rate Box")]
        PrioritySmallFlatRateBox = 24,
        [Description("Priority Mail Large Flat Rate Box")]
        PriorityLargeFlatRateBox = 25,
        [Description("Standard Mail")]
        Standard = 26,
        [Description("Priority Mail Express International")]
        ExpressMailInternational = 27,
        [Description("Priority Mail Express International Flat Rate Envelope")]
        ExpressMailInternationalFlatRateEnvelope = 28,
        [Description("First Class Mail International")]
        FirstClassMailInternational = 29,
        [Description("Priority Mail International")]
        PriorityMailInternational = 30,
        [Description("Priority Mail International Flat Rate Box")]
        PriorityMailInternationalFlatRateBox = 31,
        [Description("Priority Mail International Flat Rate Envelope")]
        PriorityMailInternationalFlatRateEnvelope = 32,
        [Description("Priority Mail International Small Flat Rate Box")]
        PriorityMailInternationalSmallFlatRateBox = 33,
        [Description("Priority Mail International Large Flat Rate Box")]
        PriorityMailInternationalLargeFlatRateBox = 34,
    }

    /// <summary>
    /// Card is 0, so an unassigned shape reads as Card; unlike MailClass, MailService and SortType
    /// there is no None member.
    /// </summary>
    public enum Shape
    {
        Card = 0,
        Flat = 1,
        Letter = 2,
        Parcel = 3,
        FlatRateBox = 4,
        FlatRateEnvelope = 5,
        LegalFlatRateEnvelope = 6,
        IrregularParcel = 7,
        LargeFlatRateBox = 8,
        SmallFlatRateBox = 9,
        LargeParcel = 10,
        OversizedParcel = 11,
    }

    /// <summary>
    /// None is 0 and is what an unassigned field of this type holds.
    /// </summary>
    public enum SortType
    {
        None = 0,
        AADC = 1,
        Basic = 2,
        CarrierRoute = 3,
        FiveDigit = 4,
        MixedAADC = 5,
        Presorted = 6,
        SinglePiece = 7,
        ThreeDigit = 8,
    }
}
