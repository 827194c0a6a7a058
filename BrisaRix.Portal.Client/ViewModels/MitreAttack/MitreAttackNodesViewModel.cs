/*
 * Recursive tree node with a name, info text and a link. Nodes starts as an empty list, so leaf
 * nodes have no children rather than null.
 */
using System.Collections.Generic;

namespace BrisaRix.Portal.Client.ViewModels.MitreAttack
{
    public class MitreAttackNodesViewModel
    {
        public string Name { get; set; } = string.Empty;
        public string Info { get; set; } = string.Empty;
        public string ReferenceLink { get; set; } = string.Empty;
        public List<MitreAttackNodesViewModel> Nodes { get; set; } = new List<MitreAttackNodesViewModel>();
    }
}
