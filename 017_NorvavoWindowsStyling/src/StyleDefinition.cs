/*
 * Holds one style's colors as pairs of a named color and its value.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Norvavo.Windows.Styling
{
    public class StyleDefinition
    {
        /// <summary>
        /// Being a list, it can hold the same Colors key more than once.
        /// </summary>
        public List<KeyValuePair<Colors, Color>> ColorsDef;

    }
}
