/*
 * Keeps a string-keyed dictionary of MITRE ATT&CK tactics, created empty before the constructor
 * calls InitializeTactics.
 */
using System.Collections.Generic;

namespace BrisaRix.Portal.Client
{
    // MITRE ATT&CK Tactics.
    public partial class MitreAttackCollection
    {
        public Dictionary<string, Tactic> Tactics { get; set; } = new Dictionary<string, Tactic>();


        public MitreAttackCollection()
        {
            // Field initializers run first, so Tactics is already a non-null empty dictionary when
            // this runs.
            InitializeTactics();
        }
    }
}
