/*
 * Declares eight named states, numbered from zero in the order listed.
 */
namespace BriraVo.Util
{
    public enum SavingState
    {
        /// <summary>
        /// Value zero, so an unassigned field of this type starts in this state.
        /// </summary>
        DoingNothing,
        ReadyToSelectStorageDevice,
        SelectingStorageDevice,
        ReadyToOpenStorageContainer,
        OpeningStorageContainer,
        ReadyToSave,
        ReadyToLoadOrCreate,
        NoDeviceSelected,
    }
}
