/*
 * Entity for the labels table, keyed by a string of up to 255 characters and paired with a value
 * of the same limit.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Velbelor.Windows.Logic.Database
{
    [Table("labels")]
    public class Label
    {
        [Key]
        [StringLength(255)]
        [Column("key")]
        public string Key { get; set; }
        [StringLength(255)]
        [Column("value")]
        public string Value { get; set; }
        /// <summary>
        /// Temp has no Column attribute, so it maps to a column named Temp by convention.
        /// </summary>
        public bool Temp { get; set; }
    }
}
