/*
 * Holds the quest a quest complete popup shows and claims.
 */
namespace Briletec
{
    public class QuestCompletePopupProperties : IPopupProperties
    {
        public readonly QuestVO QuestVO;

        public QuestCompletePopupProperties(QuestVO questVO)
        {
            QuestVO = questVO;
        }
    }
}
