/*
 * Shared holder of save games; ActiveSaveGame is the one the savers and the data observer read and
 * write.
 */
namespace Briletec {
    public class SaveGameModel
    {
        public BriletecSaveGame InitialLocalSaveGame;
        public BriletecSaveGame InitialRemoteLocalSaveGame;

        public BriletecSaveGame ActiveSaveGame;

        public SaveGameModel() {
        }
    }
}
