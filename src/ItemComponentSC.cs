/*
 * Hard and soft currency variants that keep the currency collect flow and differ only in reveal
 * sound.
 */
namespace Briletec
{
    public class ItemComponentHC : ItemComponentCurrency
    {
        protected override void PlayRevealSound()
        {
            soundService.PlaySfx(SoundId.GP_HardCurrency);
        }
    }

    public class ItemComponentSC : ItemComponentCurrency
    {
        protected override void PlayRevealSound()
        {
            soundService.PlaySfx(SoundId.GP_SoftCurrency);
        }
    }
}
