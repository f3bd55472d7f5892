/*
 * Holds Line entity lists in three shapes: a result with a success flag and error text, a bare
 * list, and a wrapper that pairs the bare list with a nullable status.
 */
using SelviDex.Entities;

namespace SelviDex.Dto.LineDto
{
    public class LineOutput
    {
        public List<Line> lineEntities { get; set; }
        public bool successed { get; set; }
        public string errorMessage { get; set; }
    }

    public class LineEntities
    {
        public List<Line> lineEntities { get; set; }

    }

    public class LineData
    {
        public LineEntities data { get; set; }
        public int? status { get; set; }
    }

}
