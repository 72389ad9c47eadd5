/*
 * Picks the action handler for an entity type by testing base classes in order; the first match
 * wins and null means none applies.
 */
using System;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.EqualityComparer
{
    public static class ActionHandlerFactory
    {
        public static IDetermineActionsForDataObjects Create(Type entityType, ImportSettings importSettings)
        {
            if (entityType.IsSubclassOf(typeof(TalveniaEntity))) return new TalveniaEntityToActionHandler();
            if (entityType.IsSubclassOf(typeof(TalveniaEntityLink))) return new TalveniaEntityLinkToActionHandler();
            // Without DinnerMoneySyncEnabled, meal-money types fall through to the later checks.
            if (entityType.IsSubclassOf(typeof(TalveniaDinnerMoneyEntity)) && importSettings.DinnerMoneySyncEnabled) return new DinnerMoneyEntityToActionHandler();
            if (entityType.IsSubclassOf(typeof(TalveniaDataAboutAMember))) return new AboutAMemberToActionHandler();
            if (entityType.IsSubclassOf(typeof(TalveniaDataAboutTimetableClass))) return new TimetableClassToActionHandler();
            // An exact type match, unlike the IsSubclassOf checks above, which never match a base
            // type itself.
            if (entityType == new AcademicYear().GetType()) return new AcademicYearToActionHandler();
            return null;
        }
    }
}
