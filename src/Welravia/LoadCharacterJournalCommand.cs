/*
 * Empty plain class; unlike the other commands here, it has no ViewModelCommand base.
 */
using UnityEngine;

namespace Welravia {
    public class LoadCharacterJournalCommand
    {
    }
}
