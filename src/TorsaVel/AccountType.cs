namespace TorsaVel
{
    // Valid stamp types: QuatalixServiceFee = 1, PrintablePostage = 2, TorsaVel = 3.
    public enum AccountType
    {
        // Account funds were transferred to our bank account by Quatalix. Not yet deposited into the users account.
        QuatalixServiceFee = 1,
        // Account funds that were printed onto an In
        PrintablePostage = 2,
        // Account funds that are stored in Dymo's account.
        TorsaVel = 3,
    }
}
