/*
 * Parser context for the input side, which takes its layout from the mapper's InputLayout and adds
 * a node list. The mapper must not be null, because the base constructor call reads
 * mapper.InputLayout.
 */
using System.Collections.Generic;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Context
{
    public class InputContextParserVO : BaseContextParserVO
    {
        public MapperVO Mapper;
        public List<Node> Nodes;

        public InputContextParserVO(MapperVO mapper)
            : base(mapper.InputLayout)
        {
            this.Nodes = new List<Node>();
            this.Mapper = mapper;
        }

        ~InputContextParserVO()
        {
            // The base finalizer runs after this one, so the virtual Dispose runs again; the
            // null-conditional clears keep the repeated call from throwing.
            this.Dispose();
        }

        public override void Dispose()
        {
            base.Dispose();

            this.Nodes?.Clear();
            this.Nodes = null;
        }
    }
}
