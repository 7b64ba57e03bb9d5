/*
 * View and meter-layout choices; -1 marks an undefined view.
 */
namespace LoggerPlugin {
    public enum ViewModes { undefinedView = -1, vuMetersView = 0, loggerStatusView = 1 }
    public enum MetersViewModes { undefinedView = -1, SingleView = 0, MultiView = 1 }
}
