/*
 * Gathers five lists of review items, two counts, a connection string, and a license code with its
 * validation string. The constructor creates all five lists empty, so callers can append without
 * null checks; the counts start at zero and the strings at null.
 */
using System.Collections.Generic;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.WebService.Header
{
    public class ReviewDataVO
    {
        public List<ReviewItemVO> Projects;
        public List<ReviewItemVO> Mappers;
        public List<ReviewItemVO> Layouts;
        public List<ReviewItemVO> MapControls;
        public List<ReviewItemVO> MapConnectors;

        public int CountOfUsers;
        public int CountOfDataTypes;

        public string ConnectionString;

        public string LicenseCode;
        public string Validation;

        public ReviewDataVO()
        {
            Projects = new List<ReviewItemVO>();
            Mappers = new List<ReviewItemVO>();
            Layouts = new List<ReviewItemVO>();
            MapControls = new List<ReviewItemVO>();
            MapConnectors = new List<ReviewItemVO>();
        }
    }
}
