/*
 * Maps rows of the labels table, where the key string itself is the primary key; unlike the other
 * properties, Temp has no Column attribute.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Foundation.Vpn.VelbeLor.Database
{
    [Table("labels")]
    public class Label
    {
        [Column("key")]
        [Key]
        [StringLength(255)]
        public String Key { get; set; }

        [Column("value")]
        [StringLength(255)]
        public String Value { get; set; }

        public Boolean Temp { get; set; }
    }
}
