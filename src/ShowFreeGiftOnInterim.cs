// Which offer the interim screen's right-hand popup makes (RALVENIXGameConstants.ShowFreeGiftOnInterim): the double-coins video, or the free gift taking turns with it.
public enum ShowFreeGiftOnInterim
{
    DoubleCoins,
    FreeGift
}
