using UnityEngine;

namespace Rewired {
    using Rewired;

    /// <summary>
    /// Template for: Flight Pedal
    /// </summary>
    public interface IFlightPedalsTemplate : IControllerTemplate {

        // Elements

        IControllerTemplateAxis leftPedal { get; }

        /// <summary>
        /// Right pedal axis of a flight pedals controller.
        /// </summary>
        IControllerTemplateAxis rightPedal { get; }

        /// <summary>
        /// Slide axis, separate from the two pedal axes.
        /// </summary>
        IControllerTemplateAxis slide { get; }

    }
}
